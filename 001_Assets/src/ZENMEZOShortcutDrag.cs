/*
 * Lets a shortcut slot be dragged. A translucent copy of its sprite, kept per pointer id, follows
 * the pointer, and the slot's ID is published as the game's DragID during the drag. Slots with a
 * ZENMEZOShortcutDrop drag inside StickersShortcut and are emptied on release unless DropID equals
 * DragID. Other slots drag inside Group with the chat block off until the drag ends. An ID of -1
 * marks an empty slot and makes every drag handler return early.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ZENMEZOShortcutDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// The icon and the reference plane are keyed by pointer id, so simultaneous touches each track
    /// their own copy. OnEndDrag sets the icon entry to null rather than removing it.
    /// </summary>
    [SerializeField]
    private readonly Dictionary<int, GameObject> m_DragingIcon = new Dictionary<int, GameObject>();
    private readonly Dictionary<int, RectTransform> m_DragingPlane = new Dictionary<int, RectTransform>();
    /// <summary>
    /// Set when a drag starts outside the shortcut bar; OnEndDrag turns the chat block back on
    /// whenever this is true.
    /// </summary>
    private bool _ResetBlock = false;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (this.GetComponent<ZENMEZODragInfo>().ID == -1)
        {
            return;
        }

        Transform trans = null;

        if (GetComponent<ZENMEZOShortcutDrop>() != null)
        {
            trans = GameObject.Find("StickersShortcut").transform;
        }
        else
        {
            trans = GameObject.Find("Group").transform;
            _ResetBlock = true;
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().SetChatBlock(false);
        }

        m_DragingIcon[eventData.pointerId] = new GameObject("icon");

        m_DragingIcon[eventData.pointerId].transform.SetParent(trans, false);
        m_DragingIcon[eventData.pointerId].transform.SetAsLastSibling();

        var image = m_DragingIcon[eventData.pointerId].AddComponent<Image>();
        var imageGroup = m_DragingIcon[eventData.pointerId].AddComponent<CanvasGroup>();
        // The copy must not block raycasts, or it would sit under the pointer and hide the drop
        // target from the event system.
        imageGroup.blocksRaycasts = false;

        image.sprite = this.GetComponent<Image>().sprite;
        image.SetNativeSize();
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0.6f);

        // The slot's own RectTransform is the plane used to turn screen points into world
        // positions.
        m_DragingPlane[eventData.pointerId] = this.transform as RectTransform;
        ZENMEZOGame.GetInstance().DragID = this.GetComponent<ZENMEZODragInfo>().ID;

        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (this.GetComponent<ZENMEZODragInfo>().ID == -1)
        {
            return;
        }
        if (m_DragingIcon[eventData.pointerId] != null)
        {
            SetDraggedPosition(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (this.GetComponent<ZENMEZODragInfo>().ID == -1)
        {
            return;
        }
        
        if (m_DragingIcon[eventData.pointerId] != null)
        {
            Destroy(m_DragingIcon[eventData.pointerId]);
        }
        m_DragingIcon[eventData.pointerId] = null;

        // A release where DropID differs from DragID empties a shortcut-bar slot; DragID is reset
        // to -1 in either case.
        if (ZENMEZOGame.GetInstance().DropID != ZENMEZOGame.GetInstance().DragID)
        {
            if (GetComponent<ZENMEZOShortcutDrop>() != null)
            {
                RemoveDragData();
            }
        }

        ZENMEZOGame.GetInstance().DragID = -1;

        if (_ResetBlock)
        {
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().SetChatBlock(true);
        }
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        if (this.GetComponent<ZENMEZODragInfo>().ID == -1)
        {
            return;
        }

        var rt = m_DragingIcon[eventData.pointerId].GetComponent<RectTransform>();
        Vector3 globalMousePos;

        if (RectTransformUtility.ScreenPointToWorldPointInRectangle
            (m_DragingPlane[eventData.pointerId], eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
        }
    }

    public void RemoveDragData()
    {
        this.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        if (this.GetComponent<ZENMEZOShortcutDrop>() != null)
        {
            this.GetComponent<ZENMEZOShortcutDrop>().SetDefaultImage();
        }
        this.GetComponent<ZENMEZODragInfo>().ID = -1;

        this.GetComponent<Button>().onClick.RemoveAllListeners();
        // Once the slot is emptied, clicking it asks the scene to add a shortcut at its parent's
        // sibling index.
        this.GetComponent<Button>().onClick.AddListener(delegate()
        {
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().AddShortcut(this.transform.parent.GetSiblingIndex());
        });

        // The stored index is the page times the number of slots per page, plus the slot's
        // position. For example, 5 slots on page 2 with the slot at position 3 gives 2*5+3 = 13,
        // which is set to 0.
        ZENMEZOGame.GetInstance().SetShortcutData(ZENMEZOGame.GetInstance().ShortcutPage * this.transform.parent.parent.childCount + this.transform.parent.GetSiblingIndex(), 0);
    }
}
