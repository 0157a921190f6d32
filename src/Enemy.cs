/*
 * Runs the boss through timers and coroutines. Each frame Update counts down the attack and cast
 * cooldowns, publishes cast readiness in a static flag, tracks how long the player stays close,
 * and starts health-based ults. The animator's IdleState reads the static flags canCast, isUlting
 * and isThriceCasting, then calls Attack, Cast and LookAt. If the player stays within 3.8 units,
 * the boss disappears, teleports to the side opposite the player and fires three projectiles. At
 * health 60, 30 and 10 it moves to a fixed point, raises a platform, blocks jumping, fires
 * projectiles in a timed burst and then returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float attackCd;
    public float castCd;
    public float disapperTimer;

    /// <summary>
    /// Static, so it is shared with IdleState. It is normally true only on the frame that castTime
    /// runs out, because CastTime resets the timer in that same frame.
    /// </summary>
    public static bool canCast;
    public static bool isUlting;
    /// <summary>
    /// Static, so the values carry over between scene loads, which is why Start resets isUlting and
    /// isThriceCasting.
    /// </summary>
    public static bool isThriceCasting;

    public GameObject platform;
    public GameObject castPrefab;

    /// <summary>
    /// Used only to switch the player's canJump off and back on around an ult.
    /// </summary>
    PlayerController pc;

    /// <summary>
    /// Countdowns in seconds. They are decremented in Update and refilled from attackCd and castCd
    /// when they reach zero.
    /// </summary>
    float attackTime;
    float castTime;
    float disapperCd;

    /// <summary>
    /// One-shot flags for the three health thresholds, so each ult can start at most once.
    /// </summary>
    bool isFirstUlt;
    bool isSecondUlt;
    bool isThirdUlt;

    Transform player;
    Animator anim;

    void Start()
    {
        // GameObject.Find returns null when no object is named HeroKnight, so Start would throw on
        // .transform.
        player = GameObject.Find("HeroKnight").transform;
        pc = GameObject.Find("HeroKnight").GetComponent<PlayerController>();
        anim = GetComponent<Animator>();
        anim.SetBool("Idle", true);
        attackTime = this.attackCd;
        castTime = this.castCd;
        // The wait before a teleport is set in disapperTimer, which itself counts down, so
        // disapperCd keeps the configured length.
        disapperCd = this.disapperTimer;
        isFirstUlt = false;
        isSecondUlt = false;
        isThirdUlt = false;
        isUlting = false;
        isThriceCasting = false;
}

    // Update is called once per frame
    void Update()
    {
        attackTime -= Time.deltaTime;
        castTime -= Time.deltaTime;

        CastTime();
        DisapperCheck();
        Ult();

        // Clears Walk after the player dies so the walk animation does not keep playing.
        if(PlayerHealth.isGameOver && anim.GetBool("Walk"))
        {
            anim.SetBool("Walk", false);
        }
    }

    // エネミー攻撃実行メソッド
    public void Attack()
    {
        // IdleState calls this every frame while the player is in range. It swings only once the
        // cooldown has run out, and otherwise cancels Walk so the boss stands and waits.
        if(attackTime <= 0)
        {
            SoundManager.instance.PlayEnemyAttack();
            anim.SetTrigger("Attack");
            attackTime = attackCd;
        }
        else
        {
            anim.SetBool("Walk", false);
        }
    }

    // エネミー遠距離攻撃判定メソッド
    void CastTime()
    {
        // Example with castCd 5: about five seconds after the last reset, castTime drops to 0 or
        // below. canCast is true for that frame, and the timer is refilled to 5, so canCast is
        // false again on the next frame.
        if(castTime <= 0)
        {
            canCast = true;
            castTime = castCd;
        }
        else
        {
            canCast = false;
        }
    }

    // エネミー遠距離攻撃実行メソッド
    public void Cast()
    {
        anim.SetTrigger("Cast");
        StartCoroutine(CastPrefab());
    }

    // エネミー遠距離攻撃オブジェクト生成関数
    IEnumerator CastPrefab()
    {
        // The projectile appears 0.7 s after the Cast trigger. It is placed 2 units right of and
        // 1.5 units above wherever the player is at that moment.
        yield return new WaitForSeconds(0.7f);
        Instantiate(castPrefab, new Vector2(player.position.x + 2, player.position.y + 1.5f), Quaternion.identity);
    }

    // エネミー遠距離攻撃オブジェクト方向替えメソッド
    public void LookAt()
    {
        if(player != null)
        {
            // Uses an x scale of -1 when the player is to the right and 1 otherwise. DisapperDelay
            // uses the same convention.
            if(player.position.x - transform.position.x > 0)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    // エネミーディスペアー判定メソッド
    void DisapperCheck()
    {
        if (player != null)
        {
            // The timer only counts down while the player is within 3.8 units horizontally and no
            // ult is running. Any break resets it, so the player must stay close for the full
            // configured time without interruption.
            if (Mathf.Abs(transform.position.x - player.position.x) <= 3.8f && !isUlting)
            {

                disapperTimer -= Time.deltaTime;
            }
            else
            {
                disapperTimer = disapperCd;
            }
        }
        if(disapperTimer <= 0)
        {
            // Set before the teleport begins so that IdleState stops melee attacks and casts until
            // SetThriceCastBool clears the flag.
            isThriceCasting = true;
            Disapper();
            disapperTimer = disapperCd;
        }
    }

    // エネミーディスペアー実行メソッド
    void Disapper()
    {
        anim.SetTrigger("Disapper");
        StartCoroutine(DisapperDelay());
    }

    // エネミーディスペアーメソッド
    IEnumerator DisapperDelay()
    {
        yield return new WaitForSeconds(1.2f);
        Vector2 teleportPos;

        // A player at x ≤ 0 sends the boss to the right side (x 6.3) facing scale 1. Otherwise the
        // boss goes to the left side (x -5.3) with scale -1. Either way it faces the player.
        if (player.position.x <= 0)
        {
            teleportPos = new Vector2(6.3f, -2.05f);         
            this.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            teleportPos = new Vector2(-5.3f, -2.05f);
            this.transform.localScale = new Vector3(-1, 1, 1);
        }
        this.transform.position = teleportPos;
        // The boss waits 0.8 s at the new spot before starting the three-projectile cast.
        yield return new WaitForSeconds(0.8f);
        ThriceCast();
    }

    // エネミー圧倒攻撃メソッド
    void ThriceCast()
    {   
        anim.SetTrigger("Cast");
        // The flag clears 0.8 s after this cast starts. Projectiles spawn at 0.9, 1.8 and 2.7 s,
        // so normal behaviour resumes while the burst is still firing.
        StartCoroutine(SetThriceCastBool());
        StartCoroutine(ThriceCastPrefab());     
    }

    // エネミー圧倒攻撃解放メソッド
    IEnumerator SetThriceCastBool()
    {
        yield return new WaitForSeconds(0.8f);
        isThriceCasting = false;
    }

    // エネミー圧倒攻撃オブジェクト生成メソッド
    IEnumerator ThriceCastPrefab()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.9f);
            Instantiate(castPrefab, new Vector2(player.position.x + 2, player.position.y + 1.5f), Quaternion.identity);
        }
    }

    // エネミーウルトメソッド
    void Ult()
    {
        // Each threshold fires only once. A threshold passed while an ult runs, or by the same hit,
        // waits until that ult has ended.
        int enemyHealth = gameObject.GetComponent<EnemyHealth>().health;

        // Bursts get larger and faster at each threshold: 7 projectiles 0.8 s apart, then 14 at
        // 0.5 s, then 21 at 0.3 s. The first ult does not check isUlting.
        if (enemyHealth <= 60 && !isFirstUlt)
        {
            isUlting = true;
            anim.SetTrigger("Disapper");
            StartCoroutine(UltDelay(7, 0.8f));
            isFirstUlt = true;
        }
        
        if(enemyHealth <= 30 && !isSecondUlt && !isUlting)
        {
            isUlting = true;
            anim.SetTrigger("Disapper");
            StartCoroutine(UltDelay(14, 0.5f));
            isSecondUlt = true;
        }

        if(enemyHealth <= 10 && !isThirdUlt && !isUlting)
        {
            isUlting = true;
            anim.SetTrigger("Disapper");
            StartCoroutine(UltDelay(21, 0.3f));
            isThirdUlt = true;
        }
    }

    // エネミーウルト攻撃タイミング調整メソッド
    IEnumerator UltDelay(int times, float interval)
    {
        // Jumping stays off and the platform stays active until UltPrefab finishes. After the 1.2
        // s disappear wait, the boss is placed at (0.35, 0.75) with scale 1.
        pc.canJump = false;
        platform.SetActive(true);
        yield return new WaitForSeconds(1.2f);
        this.transform.localScale = new Vector3(1, 1, 1);
        transform.position = new Vector2(0.35f, 0.75f);
        UltAttack(times, interval);
    }

    // エネミーウルト攻撃メソッド
    void UltAttack(int times, float interval)
    {
        anim.SetTrigger("Cast");
        StartCoroutine(UltPrefab(times, interval));
    }

    // エネミーウルト攻撃オブジェクト生成メソッド
    IEnumerator UltPrefab(int times, float interval)
    {
        // Example with 7 projectiles at 0.8 s: the first appears after 0.8 + 0.8 = 1.6 s and the
        // last after 0.8 + 7 × 0.8 = 6.4 s. The boss then disappears and 1.2 s later returns to
        // (0.35, -2.05), and isUlting clears.
        yield return new WaitForSeconds(0.8f);
        for(int i = 0; i < times; ++i)
        {
            yield return new WaitForSeconds(interval);
            Instantiate(castPrefab, new Vector2(player.position.x + 2, player.position.y + 1.5f), Quaternion.identity);
        }
        anim.SetTrigger("Disapper");
        yield return new WaitForSeconds(1.2f);
        platform.SetActive(false);
        pc.canJump = true;
        transform.position = new Vector2(0.35f, -2.05f);
        isUlting = false;
    }

    // 当たり判定
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Contact damage of 1. It only hits objects on the Player layer, so a player on HurtPlayer
        // during a roll or after a hit takes no damage.
        if(other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            other.GetComponent<PlayerHealth>().TakaDamage(1);
        }
    }
}
