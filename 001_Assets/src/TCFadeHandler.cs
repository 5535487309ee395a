using UnityEngine;
using System.Collections;

/// <summary>
/// Make fade effect for popup showing neatly.
/// </summary>
public class TCFadeHandler : MonoBehaviour
{
    [SerializeField]
    public float _Speed = 1.0f; ///< speed change transparent (alpha).

    /// <summary>
    /// Method call when use MonoBehaviour.enable.
    /// Method FadeIn is started each time the GameObject becomes active.
    /// </summary>
    protected void OnEnable()
    {
        StartCoroutine( FadeIn() );
    }

    /// <summary>
    /// Method FadeIn raises transparent (alpha) until it reaches 0.8.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    private IEnumerator FadeIn()
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        // Alpha is never reset. If it is already 0.8 or more, re-enabling shows no fade. From 0
        // with _Speed 1 the fade takes about 0.8 seconds of scaled time.
        while( canvasGroup.alpha < 0.8 ){
            canvasGroup.alpha += Time.deltaTime * _Speed;
            yield return null;
        }
        yield return null;
    }
	
}
