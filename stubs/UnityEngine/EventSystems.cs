// Stands in for the Unity engine's event system (UnityEngine.EventSystems): selection and the handler interfaces.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        GameObject _selected;

        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject => _selected;

        // As Unity's: the old selection gets OnDeselect, the new one OnSelect.
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == _selected) return;
            GameObject old = _selected;
            _selected = selected;
            if (old != null)
                foreach (IDeselectHandler h in old.GetComponents<IDeselectHandler>())
                    if (((Behaviour)h).isActiveAndEnabled) h.OnDeselect(new BaseEventData(this));
            if (selected != null)
                foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>())
                    if (((Behaviour)h).isActiveAndEnabled) h.OnSelect(new BaseEventData(this));
        }

        void OnEnable()
        {
            if (current == null) current = this;
        }

        void OnDisable()
        {
            // Disabling the current system leaves current null here; Unity makes another enabled
            // EventSystem current.
            if (current == this) current = null;
        }

        // As the input module does each frame: the selected object gets OnUpdateSelected.
        void Update()
        {
            if (current != this || _selected == null) return;
            foreach (IUpdateSelectedHandler h in _selected.GetComponents<IUpdateSelectedHandler>())
                if (((Behaviour)h).isActiveAndEnabled) h.OnUpdateSelected(new BaseEventData(this));
        }
    }

    /// <summary>
    /// Unlike Unity's, this module reads no input and sends no navigation or submit events.
    /// </summary>
    public class StandaloneInputModule : UIBehaviour
    {
        public string horizontalAxis { get; set; } = "Horizontal";
        public string verticalAxis { get; set; } = "Vertical";
        public string submitButton { get; set; } = "Submit";
        public string cancelButton { get; set; } = "Cancel";
    }

    public class BaseEventData
    {
        /// <summary>
        /// The argument is dropped here; Unity's BaseEventData keeps it for currentInputModule and
        /// selectedObject.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId { get; set; } = -1;
        public float clickTime { get; set; }
        public Vector2 position { get; set; }
        /// <summary>
        /// This is always null here; Unity gives the camera of the raycast that began the press.
        /// </summary>
        public Camera pressEventCamera => null;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
}
