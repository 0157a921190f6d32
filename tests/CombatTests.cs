/*
 * Plays the Game scene through text commands and checks the results: the attack combo, the boss's
 * walking, casting, teleporting and ult phases, the knight's damage immunity, and the win and
 * game-over screens. Each test starts from Begin, advances time with Run and WaitFor, and then
 * reads transforms, animator state, Time.timeScale and the printed status line. Sounds counts the
 * "sound:" lines in captured console output. That output builds up over the whole test, so counts
 * are compared as differences or as running totals.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    /// <summary>
    /// Reads the name of the Animator's current state, which is compared against names such as
    /// "Attack1".
    /// </summary>
    static string State(GameObject obj) => obj.GetComponent<Animator>().current.name;

    [Fact]
    public void AttackComboHitsTheBossWithHitStopShakeAndBlood()
    {
        Begin("Game");
        Transform camera = GameObject.Find("Main Camera").transform;
        Vector3 cameraPlace = camera.position;
        // The knight runs right for 1.5 s before stopping, so the first attack lands. The status
        // check below expects the boss bar to read 98 of 100 afterwards.
        Run("wait 0.1", "Move 1", "wait 1.5", "Move 0", "Attack", "wait 0.05");
        Assert.Equal("Attack1", State(Knight));
        Assert.Equal(1, Sounds("PlayerAttack"));
        Assert.Contains("bar=98/100", Run("wait 0.05"));
        // A time scale of zero just after the hit is the hit-stop. The scale is back to 1 after
        // another 0.1 s.
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("BloodEffect(Clone)"));
        Run("wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Run("wait 0.2");
        // After the shake the camera must return exactly to where it began, on all three axes.
        Assert.Equal(cameraPlace.x, camera.position.x);
        Assert.Equal(cameraPlace.y, camera.position.y);
        Assert.Equal(cameraPlace.z, camera.position.z);
        // Attacks spaced by 0.5 s waits step through Attack1, Attack2 and Attack3, and then wrap
        // back to Attack1.
        Run("Attack", "wait 0.05");
        Assert.Equal("Attack2", State(Knight));
        Run("wait 0.5", "Attack", "wait 0.05");
        Assert.Equal("Attack3", State(Knight));
        Run("wait 0.5", "Attack", "wait 0.05");
        Assert.Equal("Attack1", State(Knight));
        Run("wait 0.5", "Attack", "wait 0.05");
        Assert.Equal("Attack2", State(Knight));
        // After a 1.3 s gap the blood effect is gone, and the next attack restarts the combo at
        // Attack1 instead of going on to Attack3.
        Run("wait 1.3");
        Assert.Null(GameObject.Find("BloodEffect(Clone)"));
        Run("Attack", "wait 0.05");
        Assert.Equal("Attack1", State(Knight));
    }
}

public class BossTests : GameTest
{
    [Fact]
    public void BossWaitsWalksCastsAndMelees()
    {
        Begin("Game");
        PlayerHealth knight = Knight.GetComponent<PlayerHealth>();
        // For the first 1.9 s the boss stays at x = 3. Within 0.5 s more it has walked left past
        // 2.7, with localScale.x at 1.
        Run("wait 1.9");
        Assert.Equal(3f, Boss.transform.position.x);
        Run("wait 0.5");
        Assert.True(Boss.transform.position.x < 2.7f);
        Assert.Equal(1f, Boss.transform.localScale.x);

        // At the first cast sound the knight has lost one of its 5 hit points.
        WaitFor(() => Sounds("EnemyCast") == 1, 5);
        Assert.Equal(4, knight.health);
        // WaitFor returns elapsed seconds, so this asserts that the cast effect's clone lives for
        // 1.25 to 1.35 s.
        Assert.InRange(WaitFor(() => GameObject.Find("EnemyCast(Clone)") == null, 2), 1.25f, 1.35f);

        WaitFor(() => Sounds("EnemyAttack") == 1, 8);
        // When the melee sound plays, the knight is at most 2 units to the boss's left. The hit
        // lands within 0.6 s, with no second cast in between.
        Assert.InRange(Knight.transform.position.x - Boss.transform.position.x, -2f, 0f);
        WaitFor(() => knight.health == 3, 0.6f);
        Assert.Equal(1, Sounds("EnemyCast"));
    }

    [Fact]
    public void BossTeleportsAwayAndCastsThrice()
    {
        Begin("Game");
        WaitFor(() => Boss.transform.position.x > 6f, 20);
        // Compared to 3 decimal places, so the teleport lands at x = 6.3.
        Assert.Equal(6.3f, Boss.transform.position.x, 3);
        int casts = Sounds("EnemyCast");
        Run("wait 3.6");
        Assert.Equal(3, Sounds("EnemyCast") - casts);
    }

    [Fact]
    public void BossUltsAtSixtyThirtyAndTen()
    {
        Begin("Game");
        Knight.GetComponent<PlayerHealth>().health = 100;
        PlayerController pc = Knight.GetComponent<PlayerController>();
        GameObject platform = null;
        // Damage of 40, 30 and 20 adds up to 40, 70 and 90, taking a 100-point boss to 60, 30 and
        // 10. That crosses one threshold per pass, and each ult casts 7, 14 and then 21 spells.
        int[] spells = { 7, 14, 21 };
        int[] damage = { 40, 30, 20 };
        for (int i = 0; i < 3; i++)
        {
            int casts = Sounds("EnemyCast");
            Boss.GetComponent<EnemyHealth>().TakaDamage(damage[i]);
            Run("wait 1.3", "Jump", "wait 0.1");
            // The reference is kept from the first pass because Find skips inactive objects and so
            // returns null while the platform is hidden between ults.
            platform ??= GameObject.Find("Platform");
            Assert.True(platform.activeSelf && Enemy.isUlting && !pc.canJump);
            // During an ult the knight stands on the ground at y = -2.05, the boss hovers at 0.75,
            // and the knight cannot jump.
            Assert.Equal(-2.05f, Knight.transform.position.y, 3);
            Assert.Equal(0.75f, Boss.transform.position.y, 3);
            WaitFor(() => !Enemy.isUlting, 20);
            Assert.Equal(spells[i], Sounds("EnemyCast") - casts);
            Assert.True(!platform.activeSelf && pc.canJump);
            Assert.Equal(-2.05f, Boss.transform.position.y, 3);
        }

        // 一撃で二つの閾値を越えると、二つ目のウルトは一つ目が終わるまで待つ
        Begin("Game");
        Knight.GetComponent<PlayerHealth>().health = 100;
        int before = Sounds("EnemyCast");
        Boss.GetComponent<EnemyHealth>().TakaDamage(75);
        Run("wait 0.1");
        WaitFor(() => !Enemy.isUlting, 20);
        // Only the first ult's 7 casts have happened when it ends. The second ult starts 1.3 s
        // later, and the total of 21 is 7 + 14.
        Assert.Equal(7, Sounds("EnemyCast") - before);
        Run("wait 1.3");
        Assert.True(Enemy.isUlting && GameObject.Find("Platform") != null);
        Assert.Equal(0.75f, Boss.transform.position.y, 3);
        WaitFor(() => !Enemy.isUlting, 20);
        Assert.Equal(21, Sounds("EnemyCast") - before);
    }
}

public class DamageTests : GameTest
{
    [Fact]
    public void BodyHitCostsOneThenImmuneTwoSecondsWithBlinkAndFlash()
    {
        Begin("Game");
        GameObject knight = Knight;
        // Running right with no attack walks into the boss. Within 2 s the knight has lost one
        // point and is on the HurtPlayer layer.
        Run("wait 0.1", "Move 1");
        WaitFor(() => knight.GetComponent<PlayerHealth>().health == 4, 2);
        Assert.Equal(LayerMask.NameToLayer("HurtPlayer"), knight.layer);
        // Just after the hit, the Flash overlay is shown, the sprite is at half alpha, and the
        // health bar fills 0.8, which is 4 of 5.
        Assert.Contains("ui=[Flash]", Run("Move -1", "wait 0.1"));
        Assert.Equal(0.5f, knight.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(0.8f, GameObject.Find("PlayerHealthBar").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Assert.Contains("ui=[] ", Run("wait 0.2"));
        Assert.Equal(1f, knight.GetComponent<SpriteRenderer>().color.a);
        // Touching the boss again during immunity costs nothing. The layer returns to Player 0.1 +
        // 0.2 + 0.5 + 1.2 = 2.0 s after the health check.
        Run("Move 1", "wait 0.5", "Move 0");
        Assert.Equal(4, knight.GetComponent<PlayerHealth>().health);
        Run("wait 1.2");
        Assert.Equal(LayerMask.NameToLayer("Player"), knight.layer);
    }
}

public class EndTests : GameTest
{
    [Fact]
    public void GameOverShowsRetryAndTitle()
    {
        Begin("Game");
        // One hit point left, so the next hit from the boss kills the knight.
        Knight.GetComponent<PlayerHealth>().health = 1;
        WaitFor(() => Sounds("PlayerDead") == 1, 10);
        // Pause does nothing after death. Retry is selected by 1.4 s, but the GameOver sound and
        // screen come only by 1.6 s.
        Assert.DoesNotContain("PauseMenuUI", Run("Pause"));
        Assert.Contains("selected=Retry", Run("wait 1.4"));
        Assert.Equal(0, Sounds("GameOver"));
        Assert.EndsWith("ui=[GameOverUI] selected=Retry", Run("wait 0.2"));
        Assert.Equal(1, Sounds("GameOver"));
        Assert.Null(Knight);
        Assert.Null(GameObject.Find("PlayerCanvas"));
        // Retry reloads the scene with a fresh knight at (-4, -2.05) with 5 hit points.
        Assert.Contains("scene=Game knight=(-4.00, -2.05) hp=5", Run("click Retry", "wait 1.1"));

        Knight.GetComponent<PlayerHealth>().health = 1;
        // The count is 2 because the first death's sound is still in the captured output.
        WaitFor(() => Sounds("PlayerDead") == 2, 10);
        Assert.Contains("scene=MainMenu", Run("wait 1.6", "click Title", "wait 1.1"));
    }

    [Fact]
    public void WinShowsTitleAndTheKnightStops()
    {
        Begin("Game");
        Run("wait 0.1", "Move 1", "wait 1.5");
        // Two points left, so the one attack that follows kills the boss.
        Boss.GetComponent<EnemyHealth>().health = 2;
        Run("Attack", "wait 0.1");
        Assert.Equal(1, Sounds("EnemyDead"));
        Assert.True(EnemyHealth.isWin);
        float x = Knight.transform.position.x;
        // Pause is ignored after the win. The boss is gone by 1.1 s, and the WinUI with Title
        // selected shows by 1.6 s.
        Assert.DoesNotContain("PauseMenuUI", Run("Pause", "wait 1.1"));
        Assert.Null(Boss);
        Assert.EndsWith("ui=[WinUI] selected=Title", Run("wait 0.5"));
        Assert.Equal(1, Sounds("Win"));
        // The Move 1 command given before the attack is still in effect, yet the knight neither
        // runs nor moves after the win.
        Assert.Equal(0, Knight.GetComponent<Animator>().GetInteger("Run"));
        Assert.Equal(x, Knight.transform.position.x);
        Assert.Contains("scene=MainMenu", Run("click Title", "wait 1.1"));
    }
}
