/*
 * Splash screen logic that resets the time scale and waits about two seconds of frame time before
 * loading MainScreen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitManager : MonoBehaviour {

    private bool isReady = false;
    private float SplashWaitTime = 2f;

    private void Awake()
    {
        Time.timeScale = 1f;
    }

    private void Update()
    {
        if(!isReady)
        {
            if (SplashWaitTime > 0f)
                SplashWaitTime -= Time.deltaTime;
            else
            {
                // Set before loading so the scene load is requested only once.
                isReady = true;
                SceneManager.LoadScene("MainScreen");
            }
        }
    }   
}
