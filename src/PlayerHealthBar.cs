/*
 * Shows the player's health as the fill of a UI Image. It divides the static currentHealth written
 * by PlayerHealth by the health the HeroKnight object had at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealthBar : MonoBehaviour
{
    public static int currentHealth;

    int maxHealth;
    Image healthBar;

    void Start()
    {
        maxHealth = GameObject.Find("HeroKnight").GetComponent<PlayerHealth>().health;
        currentHealth = maxHealth;
        healthBar = GetComponent<Image>();
    }

    void Update()
    {
        // プレイヤの体力バーゲージを視覚化
        healthBar.fillAmount = (float)currentHealth / maxHealth;
    }
}
