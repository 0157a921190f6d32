/*
 * Deals 1 damage to anything on the Player layer that enters this trigger. Objects on HurtPlayer,
 * used for rolls and hit invincibility, are ignored.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour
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
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            other.GetComponent<PlayerHealth>().TakaDamage(1);
        }
    }
}
