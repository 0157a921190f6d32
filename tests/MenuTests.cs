// Drives the scenes that the start builds through the start's own typed commands.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base for all the tests. These tests share static game state, so the assembly turns off parallel
/// test runs.
/// </summary>
public class GameTest
{
    /// <summary>
    /// Captures everything written to Console, including the stub speaker's "sound: name" lines
    /// that Sounds counts.
    /// </summary>
    protected readonly StringWriter output = new StringWriter();
    protected bool quit;

    // 新しい起動と同じく静的な状態を戻してシーンを開く
    protected void Begin(string scene)
    {
        // Statics left over from an earlier test would carry over. A time scale of 0 left by a
        // pause would otherwise freeze the new scene.
        Time.timeScale = 1f;
        PauseMenu.isGamePaused = false;
        MainMenu.isPaused = false;
        Console.SetOut(output);
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        // Advances one frame after loading, before the test makes its first lookup.
        Engine.Step();
    }

    protected static string Run(params string[] lines)
    {
        string status = "";
        // Every command runs, but only the last command's status text is returned.
        foreach (string line in lines) status = Program.Run(line);
        return status;
    }

    // 条件が満たされるまでフレームを進め、かかった秒を返す
    protected static float WaitFor(Func<bool> condition, float seconds)
    {
        // If the condition is already true, no frame is stepped and 0 is returned. The assertion
        // fails once the frame count reaches seconds divided by Engine.frameTime.
        int frames = 0;
        for (; !condition(); frames++)
        {
            Assert.True(frames < seconds / Engine.frameTime, "timed out");
            Engine.Step();
        }
        return frames * Engine.frameTime;
    }

    /// <summary>
    /// Multiline anchors count whole lines only, so one clip name does not match a longer one. The
    /// name goes into the pattern unescaped.
    /// </summary>
    protected int Sounds(string clip) => Regex.Matches(output.ToString(), "^sound: " + clip + "$", RegexOptions.Multiline).Count;
    /// <summary>
    /// Both of these use Find, so they are null once the object is destroyed or inactive.
    /// </summary>
    protected static GameObject Knight => GameObject.Find("HeroKnight");
    protected static GameObject Boss => GameObject.Find("Enemy");
}

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuPagesSelectionAndQuit()
    {
        Begin("MainMenu");
        // Two submits from the first page end on the second page. UIBack then closes the pages and
        // selects the HowToPlay button again.
        Assert.EndsWith("ui=[HowToPlay1] selected=none", Run("wait 1.1", "click HowToPlay"));
        Assert.EndsWith("ui=[HowToPlay2] selected=none", Run("UISubmit", "UISubmit"));
        Assert.EndsWith("ui=[] selected=HowToPlay", Run("UIBack"));
        Assert.EndsWith("ui=[] selected=HowToPlay", Run("click HowToPlay", "UIBack", "wait 0.1"));
        // A click with no button name clears the selection. The HowToPlay button is selected again
        // 0.1 s later.
        Assert.EndsWith("selected=none", Run("click"));
        Assert.EndsWith("selected=HowToPlay", Run("wait 0.1"));
        // Clicking a button that is not on screen returns an error text instead of a status.
        Assert.Equal("no button shown: Resume", Run("click Resume"));
        Assert.False(quit);
        Run("click Quit");
        Assert.True(quit);
    }

    [Fact]
    public void StartFadesToGameAndPauseWaitsForTheFade()
    {
        Begin("MainMenu");
        // The fade is still showing at 0.5 s and at 1.1 s. After Start, the scene is still
        // MainMenu 0.9 s later.
        Assert.Contains("scene=MainMenu ui=[Fade]", Run("wait 0.5"));
        Assert.Contains("scene=MainMenu ui=[Fade] selected=Start", Run("wait 0.6", "click Start"));
        Assert.Contains("scene=MainMenu", Run("wait 0.9"));
        // Pause during the fade opens no pause menu. It works once the Game scene is up, 1 s
        // later.
        Assert.EndsWith("ui=[Fade] selected=New Game Object", Run("wait 0.3", "Pause"));
        Assert.Contains("scene=Game", Run("wait 1"));
        Assert.Contains("ui=[PauseMenuUI]", Run("Pause"));
    }

    [Fact]
    public void PauseFreezesTimeAndResumesThreeWays()
    {
        Begin("Game");
        Run("wait 1.1", "Pause", "Move 1", "wait 1");
        Assert.Equal(0f, Time.timeScale);
        // A full second of Move 1 while paused leaves the knight and boss at their start positions
        // with full health.
        Assert.Contains("knight=(-4.00, -2.05) hp=5 boss=(3.00, -2.05) bar=100/100 ui=[PauseMenuUI]", Program.Status());
        // The pause menu has no Retry button. Pause, PauseBack and Resume each close the menu.
        Assert.Equal("no button shown: Retry", Run("click Retry"));
        Assert.EndsWith("ui=[] selected=New Game Object", Run("Pause"));
        Assert.Equal(1f, Time.timeScale);
        Assert.EndsWith("ui=[] selected=New Game Object", Run("Move 0", "Pause", "PauseBack"));
        Assert.EndsWith("ui=[PauseMenuUI] selected=New Game Object", Run("Pause"));
        Assert.EndsWith("ui=[] selected=New Game Object", Run("click Resume"));
        Assert.Equal(1f, Time.timeScale);
        Run("Pause", "click Quit");
        Assert.True(quit);
    }

    [Fact]
    public void KnightRunsTurnsJumpsAndRolls()
    {
        Begin("Game");
        PlayerController pc = Knight.GetComponent<PlayerController>();
        Transform knight = Knight.transform;
        // Starting from x = -4, half a second of running left passes -5.5. The attack range flips
        // to whichever side the knight faces.
        Run("wait 0.1", "Move -1", "wait 0.5");
        Assert.True(knight.position.x < -5.5f);
        Assert.True(pc.attackRange[0].transform.position.x < knight.position.x);
        Run("Move 1", "wait 0.2");
        Assert.True(pc.attackRange[0].transform.position.x > knight.position.x);
        // A roll while standing still leaves the layer at Player. A roll while moving gives
        // HurtPlayer for about 0.4 to 0.5 s.
        Run("Move 0", "Roll");
        Assert.Equal(LayerMask.NameToLayer("Player"), Knight.layer);
        Run("Move 1", "Roll", "Move 0", "wait 0.4");
        Assert.Equal(LayerMask.NameToLayer("HurtPlayer"), Knight.layer);
        Run("wait 0.1");
        Assert.Equal(LayerMask.NameToLayer("Player"), Knight.layer);

        // 0.4 s into a jump the knight is above y = -1 and rising slower than 2. A second jump in
        // the air resets the upward speed to 8, but a third does not.
        Run("Jump", "wait 0.4");
        Assert.True(knight.position.y > -1f && pc.rb.velocity.y < 2f);
        Run("Jump");
        Assert.Equal(8f, pc.rb.velocity.y);
        Run("wait 0.1", "Jump");
        Assert.True(pc.rb.velocity.y < 8f);
        // After landing, a jump gives full speed again. A jump pressed while paused has no effect,
        // so the knight is still on the ground 0.3 s after resuming.
        Run("wait 2");
        Assert.Equal(-2.05f, knight.position.y, 3);
        Run("Jump");
        Assert.Equal(8f, pc.rb.velocity.y);
        Run("wait 2", "Pause", "Jump", "Pause", "wait 0.3");
        Assert.Equal(-2.05f, knight.position.y, 3);
    }
}
