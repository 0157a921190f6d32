/*
 * Input System player control. Awake binds the move, jump, attack and roll actions, and Update
 * applies run velocity and faces the player along its horizontal velocity. All actions are blocked
 * while the player is dead, the game is paused, or after the boss is defeated, and rolling or
 * attacking also blocks running. canJump is set by LayerCheck and by Enemy ults. Attacks chain
 * through three animations, and StopRoll and StopAttack are animation events that end those
 * states.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerController : MonoBehaviour
{
    [SerializeField] float runSpeed;
    [SerializeField] float jumpSpeed;
    [SerializeField] float rollSpeed;

    /// <summary>
    /// Public, so LayerCheck and Enemy can write canJump and LayerCheck can read rb and at.
    /// </summary>
    public bool canJump;
    public bool canDoubleJump;
    public bool isAttacking;

    public static bool isAlive;

    public Animator at;
    public Rigidbody2D rb;
    public GameObject[] attackRange;

    bool isRolling;

    /// <summary>
    /// Keeps the run animation alive for 0.05 s after horizontal input stops, so input gaps shorter
    /// than that do not drop it.
    /// </summary>
    float delayToIdle;
    /// <summary>
    /// Seconds since the last attack. It starts at 0.25 so the first attack is allowed at once.
    /// </summary>
    float attackTime;
    int attackNumber;

    PlayerInputAcitons controls;
    Vector2 move;

    void Awake()
    {
        controls = new PlayerInputAcitons();
        // move keeps the last input value until the action is canceled, so Run can read it every
        // frame.
        controls.GamePlay.Move.performed += ctx => move = ctx.ReadValue<Vector2>();
        controls.GamePlay.Move.canceled += ctx => move = Vector2.zero;
        controls.GamePlay.Jump.started += ctx => Jump();
        controls.GamePlay.Attack.started += ctx => Attack();
        controls.GamePlay.Roll.started += ctx => Roll();
    }

    void OnEnable()
    {
        controls.GamePlay.Enable();
    }

    void OnDisable()
    {
        controls.GamePlay.Disable();
    }

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        at = GetComponent<Animator>();
        isAlive = true;
        isRolling = false;
        isAttacking = false;
        delayToIdle = 0.0f;
        attackTime = 0.25f;
        attackNumber = 0;
    }

    // Update is called once per frame
    void Update()
    {
        at.SetFloat("YSpeed", rb.velocity.y);
        attackTime += Time.deltaTime;
        Run();
        Turn();

        if (EnemyHealth.isWin && at.GetInteger("Run") == 1) { at.SetInteger("Run", 0); }
    }

    // 走りメソッド
    void Run()
    {
        if (!isRolling && !isAttacking && isAlive && !PauseMenu.isGamePaused && !EnemyHealth.isWin)
        {
            // Only x is set, so gravity and jump velocity are left unchanged.
            rb.velocity = new Vector2(move.x * runSpeed, rb.velocity.y);
            at.SetFloat("XSpeed", Mathf.Abs(move.x));

            if (Mathf.Abs(move.x) > Mathf.Epsilon)
            {
                at.SetInteger("Run", 1);
                delayToIdle = 0.05f;
            }
            else
            {
                // Example: after release, delayToIdle counts down from 0.05, and Run is set to 0
                // only once the value drops below zero, about 0.05 s later.
                if (delayToIdle < 0)
                {
                    at.SetInteger("Run", 0);
                } else
                {
                    delayToIdle -= Time.deltaTime;
                }
            }
        }
    }

    // 方向替えメソッド
    void Turn()
    {
        // velocityを０以上になったら前に走ってるのでScaleを変えなくて大丈夫
        if (Mathf.Abs(rb.velocity.x) > 0)
        {
            // Both tests use a 0.1 dead zone, so speeds between -0.1 and 0.1 keep the current
            // facing. Rotating 180° about y mirrors the object together with its children.
            if (rb.velocity.x > 0.1f)
            {
                transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
            if (rb.velocity.x < -0.1f)
            {
                transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
        }
    }

    // ジャンプのメソッド
    void Jump()
    {
        // プレイヤとエネミーの条件確認
        if (isAlive && !isRolling && !EnemyHealth.isWin && !PauseMenu.isGamePaused)
        {
            // 一般のジャンプ
            if (canJump)
            {
                rb.velocity = new Vector2(rb.velocity.x, jumpSpeed);
                at.SetTrigger("Jump");
                // A double jump is only granted by a ground jump, so walking off an edge gives
                // none. Attack also removes it.
                canDoubleJump = true;
            }
            else if (canDoubleJump)
            {
                rb.velocity = new Vector2(rb.velocity.x, jumpSpeed);
                at.SetTrigger("DoubleJump");
                canDoubleJump = false;
            }
        }
    }

    // 攻撃のメソッド
    void Attack()
    {
        // Attacks need at least 0.25 s between them.
        if (!isRolling && attackTime >= 0.25f && isAlive && !EnemyHealth.isWin && !PauseMenu.isGamePaused)
        {
            isAttacking = true;
            canDoubleJump = false;

            // Attacks less than a second apart chain 1, 2, 3, then back to 1. For example, an
            // attack 0.6 s after Attack2 plays Attack3, but one 1.2 s after it plays Attack1.
            attackNumber++;

            if (attackNumber > 3)
            {
                attackNumber = 1;
            }
            if (attackTime > 1.0f)
            {
                attackNumber = 1;
            }
            attackTime = 0;

            // Horizontal movement stops, and Run stays skipped until the StopAttack or StopRoll
            // animation event clears isAttacking.
            rb.velocity = new Vector2(0f, rb.velocity.y);

            at.SetTrigger("Attack" + attackNumber.ToString());
            SoundManager.instance.PlayPlayerAttack();
        }
    }

    // 回避のメソッド
    void Roll()
    {
        // A roll needs ground contact and horizontal input, and its direction comes from the sign
        // of move.x.
        if (!isRolling && at.GetBool("OnGround") && Mathf.Abs(move.x) > Mathf.Epsilon && isAlive && !EnemyHealth.isWin && !PauseMenu.isGamePaused)
        {
            // On HurtPlayer, enemy triggers that check for the Player layer ignore the player for
            // the whole roll.
            this.gameObject.layer = LayerMask.NameToLayer("HurtPlayer");
            at.SetTrigger("Roll");
            isRolling = true;
            rb.velocity = new Vector2((move.x > 0 ? 1 : -1) * rollSpeed, rb.velocity.y);
        }
    }
       

    // アニメーションのイベントメソッド
    public void StopRoll()
    {
        isRolling = false;
        isAttacking = false;
        this.gameObject.layer = LayerMask.NameToLayer("Player");
    }
    public void StopAttack()
    {
        isAttacking = false;
    }
}
