/*
 * Ground sensor for the player. Entering a Ground-layer trigger sets the OnGround animator flag
 * and allows jumping; leaving it clears both.
 */
using UnityEngine;

public class LayerCheck : MonoBehaviour
{
    PlayerController pc;

    void Start()
    {
        pc = GameObject.Find("HeroKnight").GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // 当たり判定
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The vertical speed limit of 0.1 means passing upward through a ground collider during a
        // jump does not count as landing.
        if(other.gameObject.layer == LayerMask.NameToLayer("Ground") && pc.rb.velocity.y <= 0.1f)
        {
            pc.at.SetBool("OnGround", true);
            pc.canJump = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            pc.at.SetBool("OnGround", false);
            pc.canJump = false;
        }
    }
}
