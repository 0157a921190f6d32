// The host's part: builds the "MainMenu" and "Game" scenes from the project's classes, as the scene files would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Both builders run from SceneManager.Load after every object of the previous scene has been
/// killed, and they refill the static panels and barText that Program.Status reads.
/// </summary>
public static class Scenes
{
    // 状態の行に出すパネルと敵の体力バーの文字
    public static readonly List<GameObject> panels = new List<GameObject>();
    /// <summary>
    /// Set by BuildGame to the enemy bar's Text; null until the first Game scene is built.
    /// </summary>
    public static Text barText;

    // 二つのシーンを読み込めるように登録する
    public static void Register()
    {
        SceneManager.Register("MainMenu", BuildMainMenu);
        SceneManager.Register("Game", BuildGame);
    }

    // メインメニュー：フェード、How to playの二ページ、ボタン三つ
    static void BuildMainMenu()
    {
        panels.Clear();
        ScreenFader fader = Fader();
        GameObject canvas = new GameObject("Canvas");
        MainMenu menu = canvas.AddComponent<MainMenu>();
        canvas.AddComponent<InitButton>();
        menu.howToPlay1 = Panel("HowToPlay1", canvas);
        menu.howToPlay2 = Panel("HowToPlay2", canvas);
        // Start fades to black first and loads Game only when that fade ends; Status shows Fade in
        // the meantime.
        GameObject start = Button("Start", canvas, () => fader.FadeOut("Game"));
        Button("HowToPlay", canvas, menu.HowToPlay);
        Button("Quit", canvas, menu.QuitGame);
        // When the menu opens, Start is the button already selected.
        new GameObject("EventSystem").AddComponent<EventSystem>().SetSelectedGameObject(start);
    }

    // ゲーム：地面、騎士、ボス、カメラ、UI、音
    static void BuildGame()
    {
        panels.Clear();
        ScreenFader fader = Fader();
        // The ground spans x from -6.5 to 7.5, and its top lies at y -2.7 (center -3.2 plus half
        // of 1), which is where the knight's box rests.
        GameObject ground = Child("Ground", null, new Vector2(0.5f, -3.2f));
        // The stub numbers layers by first use, so each name keeps the same number across scene
        // reloads.
        ground.layer = LayerMask.NameToLayer("Ground");
        Box(ground, 14f, 1f, false);

        GameObject canvas = new GameObject("Canvas");
        PauseMenu pauseMenu = canvas.AddComponent<PauseMenu>();
        InitButton initButton = canvas.AddComponent<InitButton>();
        GameObject enemyBar = Child("EnemyHealthBar", canvas, new Vector2(0, 4));
        enemyBar.AddComponent<Image>();
        // The chained assignment gives the bar its Text and also keeps that Text in barText for
        // the status line.
        enemyBar.AddComponent<EnemyHealthBar>().healthText = barText = Child("EnemyHealthText", enemyBar, Vector2.zero).AddComponent<Text>();
        // Flash is a hidden panel handed to PlayerHealth as flashImg; because it is in panels, the
        // status ui list shows it while it is active.
        GameObject flash = Panel("Flash", canvas);
        pauseMenu.pauseMenuUI = Panel("PauseMenuUI", canvas);
        Button("Resume", pauseMenu.pauseMenuUI, pauseMenu.Resume);
        Button("Quit", pauseMenu.pauseMenuUI, pauseMenu.QuitGame);
        pauseMenu.GameOverUI = Panel("GameOverUI", canvas);
        initButton.GameOverSelect = Button("Retry", pauseMenu.GameOverUI, () => fader.FadeOut("Game"));
        Button("Title", pauseMenu.GameOverUI, () => fader.FadeOut("MainMenu"));
        pauseMenu.winUI = Panel("WinUI", canvas);
        initButton.WinSelect = Button("Title", pauseMenu.winUI, () => fader.FadeOut("MainMenu"));

        // The knight's center at y -2.05 with a box 1.3 tall puts its bottom at -2.7, on the
        // ground top.
        GameObject knight = Child("HeroKnight", null, new Vector2(-4f, -2.05f));
        knight.tag = "Player";
        knight.layer = LayerMask.NameToLayer("Player");
        knight.AddComponent<Rigidbody2D>().gravityScale = 2f;
        Box(knight, 0.6f, 1.3f, false);
        knight.AddComponent<SpriteRenderer>();
        Animator at = knight.AddComponent<Animator>();
        PlayerController pc = knight.AddComponent<PlayerController>();
        Serialize(pc, "runSpeed", 4f);
        Serialize(pc, "jumpSpeed", 8f);
        Serialize(pc, "rollSpeed", 6f);
        PlayerHealth health = knight.AddComponent<PlayerHealth>();
        health.health = 5;
        health.flashImg = flash;
        // Idle is added first, so it is the default. The Animator enters it on its first Tick,
        // leaves it for any state whose bool of the same name is set, and returns to it when
        // another state's length runs out.
        at.AddState("Idle", 0f);
        pc.attackRange = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject hit = Child("AttackRange" + (i + 1), knight, new Vector2(0.9f, 0));
            hit.AddComponent<PlayerAttack>();
            Box(hit, 1.2f, 1.2f, true);
            hit.SetActive(false);
            pc.attackRange[i] = hit;
            // Each AttackN state lasts 0.4 s. Its own hit box is on from 0.05 s to 0.2 s, since
            // hit is declared inside the loop and each lambda keeps its own. StopAttack runs at
            // 0.24 s.
            at.AddState("Attack" + (i + 1), 0.4f).At(0.05f, () => hit.SetActive(true)).At(0.2f, () => hit.SetActive(false)).At(0.24f, pc.StopAttack);
        }
        // StopRoll runs at 0.45 s, just before the 0.5 s length sends the Animator back to Idle.
        at.AddState("Roll", 0.5f).At(0.45f, pc.StopRoll);
        at.AddState("Death", 2f);
        // In world space the GroundCheck trigger spans y -2.75 to -2.65 (knight -2.05 minus 0.65,
        // plus or minus 0.05), which overlaps the ground top at -2.7.
        GameObject groundCheck = Child("GroundCheck", knight, new Vector2(0, -0.65f));
        groundCheck.AddComponent<LayerCheck>();
        Box(groundCheck, 0.5f, 0.1f, true);
        GameObject knightCanvas = Child("PlayerCanvas", knight, new Vector2(0, 1.2f));
        knightCanvas.AddComponent<LockCanvasRotation>();
        GameObject knightBar = Child("PlayerHealthBar", knightCanvas, Vector2.zero);
        knightBar.AddComponent<Image>();
        knightBar.AddComponent<PlayerHealthBar>();

        GameObject platform = Child("Platform", null, new Vector2(0.35f, 0));
        platform.SetActive(false);
        // Prefab takes these objects out of the scene list, so they neither run nor are found;
        // they are handed to EnemyHealth and Enemy instead.
        GameObject blood = Engine.Prefab(new GameObject("BloodEffect"));
        blood.AddComponent<BloodEffect>();
        GameObject cast = Engine.Prefab(new GameObject("EnemyCast"));
        cast.AddComponent<EnemyCast>();
        Box(cast, 1f, 1.5f, true).offset = new Vector2(-2f, -1.5f);
        GameObject enemy = Child("Enemy", null, new Vector2(3f, -2.05f));
        enemy.layer = LayerMask.NameToLayer("Enemy");
        // Kinematic, so gravity does not move the boss. Its y stays at -2.05 while WalkState moves
        // it along x with MovePosition.
        enemy.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Box(enemy, 1f, 1.5f, true);
        Animator anim = enemy.AddComponent<Animator>();
        Enemy boss = enemy.AddComponent<Enemy>();
        boss.attackCd = 2f;
        boss.castCd = 4f;
        boss.disapperTimer = 5f;
        boss.platform = platform;
        boss.castPrefab = cast;
        EnemyHealth enemyHealth = enemy.AddComponent<EnemyHealth>();
        enemyHealth.health = 100;
        enemyHealth.bloodEffect = blood;
        GameObject claw = Child("EnemyAttackRange", enemy, new Vector2(-1.2f, 0));
        claw.AddComponent<EnemyAttack>();
        Box(claw, 1.5f, 1.5f, true);
        claw.SetActive(false);
        // Idle comes first, so it is the boss's default state. IdleState gets a 2 s wait and an
        // attack range of 2, and Walk moves at 2 units a second.
        anim.AddState("Idle", 0f, new IdleState { startWaitTime = 2f, attackRange = 2f });
        anim.AddState("Walk", 0f, new WalkState { speed = 2f });
        // During the 0.8 s attack the claw is on from 0.4 s to 0.55 s. Cast, Disapper and Death
        // have no events and return to Idle once their lengths pass.
        anim.AddState("Attack", 0.8f).At(0.4f, () => claw.SetActive(true)).At(0.55f, () => claw.SetActive(false));
        anim.AddState("Cast", 0.8f);
        anim.AddState("Disapper", 1.2f);
        anim.AddState("Death", 2f);

        GameObject camera = Child("Main Camera", null, new Vector3(0, 0, -10));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraSense>();

        GameObject sound = new GameObject("SoundManager");
        sound.AddComponent<AudioSource>();
        SoundManager manager = sound.AddComponent<SoundManager>();
        manager.enemyAttack = new AudioClip("EnemyAttack");
        manager.enemyCast = new AudioClip("EnemyCast");
        manager.enemyDead = new AudioClip("EnemyDead");
        manager.gameOver = new AudioClip("GameOver");
        manager.win = new AudioClip("Win");
        manager.playerDead = new AudioClip("PlayerDead");
        manager.playerAttack = new AudioClip("PlayerAttack");
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    // 全画面の黒い画像：シーンの始めに明るくなる
    static ScreenFader Fader()
    {
        GameObject fader = new GameObject("ScreenFader");
        // Opaque black, so each scene starts hidden until the fader's Start brings the alpha down
        // to 0 over fadeTime, which is 1 s here.
        fader.AddComponent<Image>().color = new Color(0, 0, 0);
        ScreenFader screenFader = fader.AddComponent<ScreenFader>();
        screenFader.fadeTime = 1f;
        return screenFader;
    }

    static GameObject Child(string name, GameObject parent, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent?.transform);
        child.transform.localPosition = localPosition;
        return child;
    }

    // 隠れたパネル
    static GameObject Panel(string name, GameObject parent)
    {
        GameObject panel = Child(name, parent, Vector2.zero);
        panel.SetActive(false);
        panels.Add(panel);
        return panel;
    }

    static GameObject Button(string name, GameObject parent, Action onClick)
    {
        GameObject button = Child(name, parent, Vector2.zero);
        // The Action replaces onClick outright, so each button built here has just this one
        // handler.
        button.AddComponent<Button>().onClick = onClick;
        return button;
    }

    static BoxCollider2D Box(GameObject obj, float width, float height, bool isTrigger)
    {
        BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;
        return box;
    }

    // 非公開の[SerializeField]にシーンの値を入れる（Unityのシーン読み込みの代わり）
    static void Serialize(object target, string field, object value)
    {
        // GetField returns null for a name the type does not declare as a non-public instance
        // field, and the call then throws. The boxed value must match the field's type, a float
        // for the three speeds.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
