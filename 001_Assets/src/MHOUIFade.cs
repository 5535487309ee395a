/*
 * Fades this object's CanvasGroup in on enable; FadeOutGametuto fades it out and, in scene
 * ZENMEZOGame, then asks CanvasMain's ZENMEZOSceneGame to hide the tutorial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MHOUIFade : MonoBehaviour {

    private float _Speed = 1.0f;

    protected void OnEnable() {
        StartCoroutine(FadeIn());
    }

    IEnumerator FadeIn() {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        // Stops at 0.8 rather than full opacity; from alpha 0 at speed 1 this takes about 0.8
        // seconds.
        while (canvasGroup.alpha < 0.8) {
            canvasGroup.alpha += Time.deltaTime * _Speed;
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    public IEnumerator FadeOutGametuto() {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        while (canvasGroup.alpha > 0f) {
            canvasGroup.alpha -= Time.deltaTime * _Speed;
            yield return new WaitForEndOfFrame();
        }

        // Runs only after alpha reaches zero, so the tutorial hides once it is invisible.
        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOGame")) {
            GameObject temp = GameObject.Find("CanvasMain");
            temp.GetComponent<ZENMEZOSceneGame>().HideGameTutorial();
        }
        yield return null;
    }
}
