/*
 * Main menu controller for a two-page how-to-play screen. Opening the screen sets the static
 * isPaused, which suspends InitButton's selection upkeep, then saves and clears the selected
 * button. The submit action turns page 1 into page 2, and the back action closes whichever page is
 * open and restores the saved selection. Input actions are created in Awake and enabled only while
 * this component is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class MainMenu : MonoBehaviour
{
    public GameObject howToPlay1;
    public GameObject howToPlay2;

    public static bool isPaused;

    PlayerInputAcitons controls;
    Vector2 move;

    void Awake()
    {
        controls = new PlayerInputAcitons();
        controls.GamePlay.UISubmit.started += ctx => UISubmit();
        controls.GamePlay.UIBack.started += ctx => UIBack();
    }

    void OnEnable()
    {
        controls.GamePlay.Enable();
    }

    void OnDisable()
    {
        controls.GamePlay.Disable();
    }

    void Start()
    {
        // Static, so it is reset at the start of each scene.
        isPaused = false;
    }
    void Update()
    {
        
    }

    // HowToPlay画面の遷移
    public void HowToPlay()
    {
        howToPlay1.SetActive(true);
        isPaused = true;
        InitButton.instance.SetHowToPlay();
        InitButton.instance.SetNull();
    }

    // HowToPlay画面から遷移
    public void HowToPlayBack1()
    {
        howToPlay1.SetActive(false);
        isPaused = false;
        InitButton.instance.SetHowToPlayBack();
    }

    public void HowToPlayBack2()
    {
        howToPlay2.SetActive(false);
        isPaused = false;
        InitButton.instance.SetHowToPlayBack();
    }

    // ゲージ終了メソッド
    public void QuitGame()
    {
        Application.Quit();
    }

    // パッドAボタンでも操作できる
    public void UISubmit()
    {
        // Submit only advances from page 1. On page 2 it does nothing, and only back closes the
        // screen.
        if (howToPlay1.activeSelf && !howToPlay2.activeSelf)
        {
            howToPlay1.SetActive(false);
            howToPlay2.SetActive(true);
        }
    }

    // パッドBボタンでも操作できる
    public void UIBack()
    {
        if (howToPlay1.activeSelf)
        {
            HowToPlayBack1();
        }
        else if (howToPlay2.activeSelf)
        {
            HowToPlayBack2();
        }
    }
}
