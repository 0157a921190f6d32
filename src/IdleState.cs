/*
 * Animator behaviour for the boss's idle state. After an initial wait, and while no ult is
 * running, it turns the boss toward the player each frame. It attacks when the player is within
 * attackRange horizontally, or else sets Walk so the animator leaves idle. It also casts on the
 * frame Enemy.canCast is set, unless the player is dead or the teleport cast is running.
 */
using UnityEngine;

public class IdleState : StateMachineBehaviour
{
    public float startWaitTime;
    public float attackRange;
    
    Transform player;
    Rigidbody2D rb;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        rb = animator.GetComponent<Rigidbody2D>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The field is never restored, so the initial wait only applies the first time this
        // behaviour instance runs.
        startWaitTime -= Time.deltaTime;
        // エネミーは自分の立ち所がである前に手見抜かれないように一定時間待つ
        if ((startWaitTime <= 0) && !Enemy.isUlting)
        {
            animator.GetComponent<Enemy>().LookAt();
            if (player != null)
            {
                if (Mathf.Abs(player.position.x - rb.position.x) <= attackRange && !Enemy.isThriceCasting)
                {
                    animator.GetComponent<Enemy>().Attack();
                }
                else
                {

                    animator.SetBool("Walk", true);
                }
            }
            if(Enemy.canCast && !PlayerHealth.isGameOver && !Enemy.isThriceCasting)
            {
                animator.GetComponent<Enemy>().Cast();
            }
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clears any queued Attack trigger so it cannot fire after the state has been left.
        animator.ResetTrigger("Attack");
        animator.SetBool("Idle", false);
    }
}
