using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraSense : MonoBehaviour
{
    bool isShake;
    float duration;
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // 攻撃のヒットストップ効果生成メソッド
    public void HitPause()
    {
        // Only the hit-stop is handled here; the shake is started separately by CameraShake.
        StartCoroutine(Pause());
    }

    // ヒットストップ関数
    IEnumerator Pause()
    {
        // Setting the time scale to zero freezes the whole game, so the wait must use real time or
        // it would never end.
        Time.timeScale = 0f;
        yield return new WaitForSecondsRealtime(0.1f);
        Time.timeScale = 1.0f;
    }

    // カメラシェイク生成メソッド
    public void CameraShake()
    {
        // While a shake is already running, new requests are dropped, so overlapping hits never
        // stack their offsets.
        if (!isShake)
        {
            StartCoroutine(Shake());
        }
    }

    // カメラシェイク関数
    IEnumerator Shake()
    {
        duration = 0.1f;
        isShake = true;
        Transform camera = Camera.main.transform;
        // Each frame jitters around this captured position; the camera is set back to it once the
        // loop finishes.
        Vector3 startPosition = camera.position;
        while(duration > 0)
        {
            camera.position = Random.insideUnitSphere * 0.03f + startPosition;
            // This uses scaled delta time, so during a hit-stop the shake makes no progress until
            // the time scale returns to 1.
            duration -= Time.deltaTime;
            yield return null;
        }
        camera.position = startPosition;
        isShake = false;
    }
}
