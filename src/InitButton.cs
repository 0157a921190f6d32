/*
 * Keeps an EventSystem selection in place so buttons stay reachable without a pointer. Each frame,
 * unless the how-to-play screen is open, it records the selected button, and reselects the last
 * one if the selection becomes empty. Other scripts use the static instance to save and restore
 * the selection around pausing and the how-to-play screen, and to select the game-over or win
 * button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InitButton : MonoBehaviour
{
    GameObject firstSelect;
    GameObject lastSelect;
    GameObject howToPlaySelect;
    public GameObject GameOverSelect;
    public GameObject WinSelect;

    // Other scriotはこのスクリプトのメソッドを利用できる
    public static InitButton instance;

    void Start()
    {
        // The instance is assigned in Start, so calls made before this component starts would find
        // it null.
        instance = this;
        // Creates an empty GameObject so StartSet has a non-null object to reselect before any
        // button has been chosen.
        lastSelect = new GameObject();
    }

    void Update()
    {
        if (!MainMenu.isPaused) { StartSet(); }
    }

    // 一番最初のボデンを選択
    public void StartSet()
    {
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            EventSystem.current.SetSelectedGameObject(lastSelect);
        }
        else
        {
            lastSelect = EventSystem.current.currentSelectedGameObject;
        }
    }

    // 今選択しているのを確認
    public void SaveSelect()
    {
        // Pairs with SetSelect: PauseMenu.Pause saves the selection here, and Resume restores it.
        firstSelect = EventSystem.current.currentSelectedGameObject;
    }

    // 一つ前に選択したボタンを選択
    public void SetSelect()
    {
        EventSystem.current.SetSelectedGameObject(firstSelect);
    }

    // ゲームオーバー画面に遷移
    public void GameOverSet()
    {
        EventSystem.current.SetSelectedGameObject(GameOverSelect);
    }

    // 勝利画面に遷移
    public void WinSet()
    {
        EventSystem.current.SetSelectedGameObject(WinSelect);
    }

    // 今選択しているボタンをnullにする
    public void SetNull()
    {
        EventSystem.current.SetSelectedGameObject(null);
    }

    // HowToPlay画面への遷移
    public void SetHowToPlay()
    {
        // MainMenu calls this just before SetNull, so the button chosen before the how-to-play
        // screen can be restored by SetHowToPlayBack.
        howToPlaySelect = lastSelect;
    }

    // HowToPlayからの遷移
    public void SetHowToPlayBack()
    {
        EventSystem.current.SetSelectedGameObject(howToPlaySelect);
    }
}
