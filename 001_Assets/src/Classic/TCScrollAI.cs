/*
 * Makes this AI-level item a square whose size depends on its horizontal position, and asks the
 * snapping scroll view two levels up to move to its index when the item is clicked or selected.
 * Only selection also saves _AIID under "AILevel".
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TCScrollAI : MonoBehaviour, IPointerClickHandler, ISelectHandler
{

    [SerializeField] public int _AIID;
    [SerializeField] public int _Idx;
    private RectTransform _Rect;

    // Use this for initialization
    void Start()
    {
        _Rect = transform.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Recomputed every frame from the world x position, so the size follows the item as the
        // list scrolls.
        float _Mult = TCHelper.AIScroll(transform.position.x);
        _Rect.sizeDelta = new Vector2(_Mult, _Mult);
    }
    private void ChangeAILevel()
    {
        // Assumes the item sits two levels below the object that holds TCScrollRectSnap; otherwise
        // Record is null and ClickScreen throws.
        GameObject ParentParent = transform.parent.parent.gameObject;
        var Record = ParentParent.GetComponent<TCScrollRectSnap>();
        Record.ClickScreen(_Idx);
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks are acted on only in the scene named "TCMenu".
        if (SceneManager.GetActiveScene().name.Equals("TCMenu"))
        {
            ChangeAILevel();
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        ChangeAILevel();
        PlayerPrefs.SetInt("AILevel", _AIID);
    }
}
