/*
 * Keeps a canvas at its original offset from the player without inheriting the player's rotation.
 * It detaches at Start, follows the player's position each frame, and destroys itself once the
 * player is gone.
 */
using UnityEngine;

public class LockCanvasRotation : MonoBehaviour
{
    Vector3 offset;
    Transform player;

    void Start()
    {
        player = GameObject.Find("HeroKnight").transform;
        offset = transform.localPosition;
        // Detaching prevents the player's 180° turn in PlayerController.Turn from mirroring this
        // object.
        transform.SetParent(null);
    }

    // Update is called once per frame
    void Update()
    {
        if(player != null)
        {
            transform.position = player.position + offset;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
