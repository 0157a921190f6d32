using UnityEngine;

public class BloodEffect : MonoBehaviour
{
    void Start()
    {
        // The blood effect instance removes itself one second after it spawns, so callers never
        // need to clean it up.
        Destroy(this.gameObject, 1.0f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
