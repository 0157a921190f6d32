/*
 * Fades a full-screen Image in from black when its object starts, and out to black before loading
 * a scene when FadeOut is called. The static isFadering flag turns true when any fade starts.
 * After a fade-out it stays true through the load until the next scene's fade-in completes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScreenFader : MonoBehaviour
{
    public float fadeTime;

    // PauseMenuはフェード中にポーズできない
    public static bool isFadering;

    Image image;

    void Start()
    {
        image = GetComponent<Image>();
        // シーンが始まったら画面が明るくなる
        StartCoroutine(Fade(1f, 0f, null));
    }

    // ボタンから呼ぶ：暗くなってからシーンを読み込む
    public void FadeOut(string sceneName)
    {
        StartCoroutine(Fade(0f, 1f, sceneName));
    }

    // フェード関数
    IEnumerator Fade(float from, float to, string sceneName)
    {
        isFadering = true;
        Color color = image.color;
        // Time advances by scaled deltaTime, so with fadeTime 1 at 1/60 s the alpha moves in steps
        // of about 0.017 and then snaps to its end value. While timeScale is 0 the fade does not
        // advance.
        for (float t = 0; t < fadeTime; t += Time.deltaTime)
        {
            color.a = from + (to - from) * t / fadeTime;
            image.color = color;
            yield return null;
        }
        color.a = to;
        image.color = color;
        // 読み込みが終わるまでフェード中のまま、新しいシーンのフェードインに続く
        if (sceneName != null)
        {
            SceneManager.LoadScene(sceneName);
        }
        else
        {
            isFadering = false;
        }
    }
}
