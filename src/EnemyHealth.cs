/*
 * Holds the boss's health. Each hit lowers it, copies it to the static
 * EnemyHealthBar.currentHealth and spawns a blood effect, and Enemy.Ult reads it for the ult
 * thresholds. At zero or below, Win sets the static isWin flag, which stops player input, pausing
 * and damage to the player. Win also shows the win menu and destroys the boss one second later.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public int health;
    public GameObject bloodEffect;
    public static bool isWin;

    Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
        isWin = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    // エネミーダメージメソッド
    public void TakaDamage(int damage)
    {
        health -= damage;
        Instantiate(bloodEffect, this.transform.position, Quaternion.identity);
        EnemyHealthBar.currentHealth = health;
        
        if(health <= 0)
        {
            Win();
        }
    }

    // ゲーム成功メソッド
    void Win()
    {
        SoundManager.instance.PlayEnemyDead();
        isWin = true;
        EnemyHealthBar.currentHealth = 0;
        // PlayerAttack only damages the Enemy layer, so moving the boss to DeadEnemy stops further
        // hits.
        this.gameObject.layer = LayerMask.NameToLayer("DeadEnemy");
        anim.SetTrigger("Death");
        InitButton.instance.WinSet();
        GameObject.Find("Canvas").GetComponent<PauseMenu>().Win();
        Destroy(this.gameObject, 1.0f);
    }
}
