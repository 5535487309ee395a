/*
 * Highlights the AI entry of a scrolling list that overlaps this trigger: on entry it shows the
 * entry's "on" sprite, labels _Txt with its name and saves its ID as the chosen AI level; on exit
 * it restores the "off" sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCScrollRectAICheck : MonoBehaviour
{

    [SerializeField] public GameObject _Txt;
    //Enter
    void OnTriggerEnter2D(Collider2D other)
    {
        TCScrollAI AI = other.GetComponent<TCScrollAI>();
        if (AI)
        {
            int _ID = AI._AIID;
            other.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>(AIDB.GetImageUIOn(_ID));
            // Width becomes 100 while the height is kept.
            other.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(100, other.gameObject.GetComponent<RectTransform>().sizeDelta.y);
            _Txt.AddComponent<TCDetectTextLang>().Name = AIDB.GetName(_ID);
            PlayerPrefs.SetInt("AILevel", _ID);
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        TCScrollAI AI = other.GetComponent<TCScrollAI>();
        if (AI)
        {
            int _ID = AI._AIID;
            other.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>(AIDB.GetImageUIOff(_ID));
        }
    }
}
