/*
 * Fills a UI Image and a text label from the static currentHealth written by EnemyHealth. The
 * maximum is read once at Start from the object named Enemy.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealthBar : MonoBehaviour
{
    public static int currentHealth;
    public Text healthText;

    int maxHealth;
    Image healthBar;

    void Start()
    {
        // Start must run while Enemy still has full health. For example, a maximum of 100 and
        // current health of 40 give a fill of 0.4 and the text 40/100.
        maxHealth = GameObject.Find("Enemy").GetComponent<EnemyHealth>().health;
        currentHealth = maxHealth;
        healthBar = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // エネミー体力バーゲージを視覚化
        healthBar.fillAmount = (float)currentHealth / maxHealth;
        healthText.text = currentHealth.ToString() + "/" + maxHealth.ToString();
    }
}
