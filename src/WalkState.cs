/*
 * While the state runs, moves the animated object's Rigidbody2D along x toward the object tagged
 * Player at speed units per second, keeping its own y. It holds still while Enemy.isUlting is set.
 */
using UnityEngine;

public class WalkState : StateMachineBehaviour
{
    public float speed;

    Transform player;
    Rigidbody2D rb;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        rb = animator.GetComponent<Rigidbody2D>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // エネミーはプレイヤの方へx方向だけ歩く、ウルト中は台の上で動かない
        if (player != null && !Enemy.isUlting)
        {
            Vector2 target = new Vector2(player.position.x, rb.position.y);
            // With speed 2 at 1/60 s each frame moves about 0.033, and MoveTowards stops exactly
            // on the target x without overshooting.
            rb.MovePosition(Vector2.MoveTowards(rb.position, target, speed * Time.deltaTime));
        }
    }
}
