/*
 * Boss projectile. It plays its cast sound when created, removes itself after 1.3 seconds, and
 * deals 1 damage to Player-layer objects entering its trigger.
 */
using UnityEngine;

public class EnemyCast : MonoBehaviour
{   
    void Start()
    {
        SoundManager.instance.PlayEnemyCast();
        Destroy(this.gameObject, 1.3f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // 当たり判定
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            other.GetComponent<PlayerHealth>().TakaDamage(1);
        }
    }
}
