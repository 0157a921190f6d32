/*
 * Handles the in-game pause, game-over and win UI. The pause action toggles between Pause and
 * Resume. Pause shows the menu, sets timeScale to 0 and saves the selected button, and Resume
 * reverses these steps. Toggling is refused while the player is dead, a screen fade is running, or
 * the boss is defeated. PlayerHealth and EnemyHealth call GameOver and Win, which show their panel
 * and play a sound after 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Static and read by PlayerController, so gameplay input is blocked while paused.
    /// </summary>
    public static bool isGamePaused;

    public GameObject pauseMenuUI;
    public GameObject GameOverUI;
    public GameObject winUI;
    
    PlayerInputAcitons controls;
    Vector2 move;

    void Awake()
    {
        controls = new PlayerInputAcitons();
        controls.GamePlay.Pause.started += ctx => PauseControl();
        controls.GamePlay.PauseBack.started += ctx => UIBack();
    }

    void OnEnable()
    {
        controls.GamePlay.Enable();
    }

    void OnDisable()
    {
        controls.GamePlay.Disable();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // ゲームがポーズにできるかを確認
    void PauseControl()
    {
        if (PlayerController.isAlive && !ScreenFader.isFadering && !EnemyHealth.isWin)
        {
            if (isGamePaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    // パッドBボタンでも操作できる
    public void UIBack()
    {
        // The back action only acts while the pause menu is open.
        if (pauseMenuUI.activeSelf)
        {
            Resume();
        }
    }

    // ゲームが再開
    public void Resume()
    {
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1f;
        isGamePaused = false;
        InitButton.instance.SetSelect();
    }

    // ゲームがポーズ
    void Pause()
    {
        pauseMenuUI.SetActive(true);
        Time.timeScale = 0f;
        isGamePaused = true;
        InitButton.instance.SaveSelect();
    }

    // ゲージ終了
    public void QuitGame()
    {
        Application.Quit();
    }

    // ゲージオーバーのメソッド
    public void GameOver()
    {
        if (PlayerHealth.isGameOver)
        {
            StartCoroutine(GameOverSet());
        }
    }

    IEnumerator GameOverSet()
    {
        // This 1.5 s delay matches the time after which PlayerHealth destroys the player object.
        yield return new WaitForSeconds(1.5f);
        GameOverUI.SetActive(true);
        SoundManager.instance.PlayGameOver();
    }

    // ゲージ成功のメソッド
    public void Win()
    {
        if(EnemyHealth.isWin)
        {
            StartCoroutine(WinSet());
        }
    }

    IEnumerator WinSet()
    {
        yield return new WaitForSeconds(1.5f);
        winUI.SetActive(true);
        SoundManager.instance.PlayWin();
    }
}
