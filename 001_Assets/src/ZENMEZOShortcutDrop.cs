using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// a slot of the emotion shortcut bar that takes a dragged emotion
public class ZENMEZOShortcutDrop : MonoBehaviour, IDropHandler
{
    [SerializeField]
    Image _Frame;
    [SerializeField]
    Sprite _DefaultSprite;

    public void OnDrop(PointerEventData eventData)
    {
        int id = ZENMEZOGame.GetInstance().DragID;
        ZENMEZOGame.GetInstance().DropID = id;
        StartCoroutine(ClearDrop());
        SetDefaultImage();
        if (id == -1)
        {
            return;
        }
        GameObject main = GameObject.Find("CanvasMain");
        if (main != null)
        {
            main.GetComponent<ZENMEZOSceneGame>().UpdateShortcut(transform.parent.GetSiblingIndex(), id, true);
        }
    }

    // the drop is read by the dragged icon's end of drag, in this frame only
    IEnumerator ClearDrop()
    {
        yield return new WaitForEndOfFrame();
        ZENMEZOGame.GetInstance().DropID = -1;
    }

    public void SetDefaultImage()
    {
        if (_Frame != null && _DefaultSprite != null)
        {
            _Frame.sprite = _DefaultSprite;
        }
    }
}
