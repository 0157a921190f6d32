/*
 * Hitbox for the player's attack. When it touches something on the Enemy layer, it starts the hit
 * pause and camera shake on the object named Main Camera and deals 2 damage.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // 当たり判定
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            CameraSense c = GameObject.Find("Main Camera").GetComponent<CameraSense>();
            c.HitPause();
            c.CameraShake();
            other.GetComponent<EnemyHealth>().TakaDamage(2);
        }
    }
}
