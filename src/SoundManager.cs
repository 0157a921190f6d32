/*
 * Plays one-shot sound effects for other scripts, which reach the manager through the static
 * instance. Each Play method passes its assigned clip to PlayOneShot on this object's AudioSource,
 * so overlapping sounds layer rather than cut each other off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip enemyAttack;
    public AudioClip enemyCast;
    public AudioClip enemyDead;
    public AudioClip gameOver;
    public AudioClip win;
    public AudioClip playerDead;
    public AudioClip playerAttack;

    // Other scriptはこのスクリプトのメソッドを利用できる
    public static SoundManager instance;

    AudioSource audioSource;

    void Awake()
    {
        // The manager built in the most recent scene overwrites instance when it wakes.
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    // エネミー攻撃の音
    public void PlayEnemyAttack()
    {
        audioSource.PlayOneShot(enemyAttack);
    }

    // エネミー遠距離攻撃の音
    public void PlayEnemyCast()
    {
        audioSource.PlayOneShot(enemyCast);
    }

    // エネミー死亡の音
    public void PlayEnemyDead()
    {
        audioSource.PlayOneShot(enemyDead);
    }

    // ゲームオーバーの音
    public void PlayGameOver()
    {
        audioSource.PlayOneShot(gameOver);
    }

    // ゲーム成功の音
    public void PlayWin()
    {
        audioSource.PlayOneShot(win);
    }

    // プレイヤ死亡の音
    public void PlayPlayerDead()
    {
        audioSource.PlayOneShot(playerDead);
    }

    // プレイヤ攻撃の音
    public void PlayPlayerAttack()
    {
        audioSource.PlayOneShot(playerAttack);
    }
}
