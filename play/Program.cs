// The start: registers the scenes, opens the main menu and runs the game on typed commands, one status
// line after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Commands forwarded to InputAction.Press, which fires every enabled action of the same name,
    /// so each entry must match an action name in PlayerInputAcitons.
    /// </summary>
    static readonly string[] buttons = { "Jump", "Attack", "Roll", "Pause", "PauseBack", "UISubmit", "UIBack" };
    static bool running = true;

    public static void Main()
    {
        Application.quitting += () => running = false;
        Scenes.Register();
        // LoadScene only records the name. This Step builds MainMenu at its end and runs Awake and
        // OnEnable, so the first status line already shows the menu; Start waits for the next
        // Step.
        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        Console.WriteLine(Status());
        string line;
        while (running && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine(Run(line));
        }
    }

    // 一行のコマンドを実行して状態の行を返す
    public static string Run(string line)
    {
        // An empty or all-space line yields no words, so command is null, matches no branch and is
        // reported as unknown.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault();
        if (buttons.Contains(command))
        {
            InputAction.Press(command);
        }
        else if (command == "Move" && words.Length == 2)
        {
            // The number becomes the stick's x, with y at 0, and stays held until the next Move.
            // Move 0 gives a zero vector, which Hold sends as canceled, releasing the stick.
            InputAction.Hold("Move", new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), 0));
        }
        else if (command == "wait" && words.Length == 2)
        {
            // Seconds become whole frames of 1/60 s, rounded: wait 1 steps 60 frames, wait 0.5
            // steps 30, and wait 0.005 rounds to 0 and steps none. The count does not depend on
            // Time.timeScale.
            for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Engine.frameTime); i > 0; i--) Engine.Step();
        }
        else if (command == "click")
        {
            return Click(words.ElementAtOrDefault(1)) ?? Status();
        }
        else
        {
            return "unknown command: " + line;
        }
        return Status();
    }

    // ボタンを選んで1フレーム後にクリックする。名前がなければ何もない所をクリックする
    static string Click(string name)
    {
        if (name == null)
        {
            EventSystem.current.SetSelectedGameObject(null);
            return null;
        }
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null) return "no button shown: " + name;
        EventSystem.current.SetSelectedGameObject(button.gameObject);
        // One frame runs with the button selected before onClick is called, so scripts updating in
        // that frame see the selection first.
        Engine.Step();
        Engine.Try(button.onClick);
        return null;
    }

    // 時間、シーン、騎士、ボス、体力バー、見えるパネル、選択中のボタン
    public static string Status()
    {
        GameObject knight = GameObject.Find("HeroKnight"), boss = GameObject.Find("Enemy");
        GameObject selected = EventSystem.current?.currentSelectedGameObject;
        // Panels are listed in the order Scenes created them, followed by Fade while a ScreenFader
        // is fading, for example ui=[PauseMenuUI,Fade].
        string[] shown = Scenes.panels.Where(p => p.activeInHierarchy).Select(p => p.name).Append(ScreenFader.isFadering ? "Fade" : null).Where(p => p != null).ToArray();
        return $"t={Time.realtimeSinceStartup:0.00} scene={SceneManager.activeScene}"
            + (knight != null ? $" knight={knight.transform.position} hp={knight.GetComponent<PlayerHealth>().health}" : "")
            + (boss != null ? $" boss={boss.transform.position}" : "")
            + (Scenes.barText != null ? $" bar={Scenes.barText.text}" : "")
            + $" ui=[{string.Join(",", shown)}] selected={(selected != null ? selected.name : "none")}";
    }
}
