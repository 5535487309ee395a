/*
 * On Start, sets x scale to 1 and y scale to 0.08 for "th" or 0.05 for any other language. The
 * Vector2 conversion sets z scale to 0.
 */
using UnityEngine;

public class TCAnimationTextAdjust : MonoBehaviour
{  
    // Use this for initialization
    private const float TH_Y_SCALE = 0.08f;
    private const float EN_Y_SCALE = 0.05f;
    protected void Start()
    {
        if (TCLangDB.GetCurrentLang() == "th")
        {
            transform.localScale = new Vector2(1, TH_Y_SCALE);
        }
        else
        {
            transform.localScale = new Vector2(1, EN_Y_SCALE);
        }
    }
}
