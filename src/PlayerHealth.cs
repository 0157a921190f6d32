/*
 * Manages the player's health and hit reactions. TakaDamage lowers health, copies it to
 * PlayerHealthBar and starts three coroutines in parallel: two seconds on the HurtPlayer layer so
 * enemy triggers ignore the player, six half-transparent blinks, and a 0.25 s screen flash. At
 * zero health, GameOver freezes the body and marks the player dead for the controller and the
 * pause menu. It also selects the game-over button, shows the game-over panel and destroys the
 * player after 1.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    public int health;
    public static bool isGameOver;
    public GameObject flashImg;

    Rigidbody2D rb;
    Animator anim;
    SpriteRenderer sr;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        isGameOver = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // プレイヤダメージメソッド
    public void TakaDamage(int damage)
    {
        // After the boss is defeated, hits no longer reduce health or start the reactions.
        if (!EnemyHealth.isWin)
        {
            health -= damage;
            PlayerHealthBar.currentHealth = health;
            StartCoroutine(Invincible());
            StartCoroutine(FlashPlayer());
            StartCoroutine(FlashScreen());
        }

        if (health <= 0)
        {
            GameOver();
        }
    }

    // ゲームオーバーメソッド
    void GameOver()
    {
        SoundManager.instance.PlayPlayerDead();
        isGameOver = true;
        PlayerHealthBar.currentHealth = 0;
        // A static body stops moving and falling while the death animation plays.
        rb.bodyType = RigidbodyType2D.Static;
        PlayerController.isAlive = false;
        anim.SetTrigger("Death");
        InitButton.instance.GameOverSet();
        GameObject.Find("Canvas").GetComponent<PauseMenu>().GameOver();
        Destroy(this.gameObject, 1.5f);
    }

    // ダメージ受けると数秒でダメージしないようにメソッド
    IEnumerator Invincible()
    {
        this.gameObject.layer = LayerMask.NameToLayer("HurtPlayer");
        yield return new WaitForSeconds(2f);
        this.gameObject.layer = LayerMask.NameToLayer("Player");
    }

    // プレイヤが数秒で点滅メソッド
    IEnumerator FlashPlayer()
    {
        // Six cycles of 0.32 s take 1.92 s, which fits inside the 2 s invincibility started
        // alongside.
        Color color = sr.color;
        for (int i = 1; i <= 6; i++)
        {
            color.a = 0.5f;
            sr.color = color;
            yield return new WaitForSeconds(0.16f);
            color.a = 1f;
            sr.color = color;
            yield return new WaitForSeconds(0.16f);
        }       
    }

    // 画面が白くなってダメージを受けたことを[捕易
    IEnumerator FlashScreen()
    {
        flashImg.SetActive(true);
        yield return new WaitForSeconds(0.25f);
        flashImg.SetActive(false);
    }
}
