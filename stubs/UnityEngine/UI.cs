// Stands in for the Unity engine's UI package (UnityEngine.UI): components hold their values; no layout or drawing.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string _text = "";
        public string text { get => _text; set => _text = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public float lineSpacing { get; set; } = 1f;
        public int resizeTextMinSize { get; set; } = 10;
        public TextAnchor alignment { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        /// <summary>
        /// Width is estimated as half the font size per character, not measured from the font as in
        /// Unity: "Play" at size 14 gives 4 × 14 × 0.5 = 28.
        /// </summary>
        public float preferredWidth => (text ?? "").Length * fontSize * 0.5f;
    }

    /// <summary>
    /// Image does not override SetNativeSize, so the call leaves the size alone; Unity's Image
    /// sizes itself to its sprite.
    /// </summary>
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public struct Navigation
    {
        public enum Mode { None = 0, Automatic = 3, Explicit = 4 }

        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        Graphic _targetGraphic;

        public bool interactable { get; set; } = true;
        public Navigation navigation { get; set; } = new Navigation { mode = Navigation.Mode.Automatic };
        public Animator animator => GetComponent<Animator>();

        // Unity's editor wires a new Selectable to the Graphic on its own object.
        public Graphic targetGraphic { get => _targetGraphic ?? GetComponent<Graphic>(); set => _targetGraphic = value; }
        public Image image => targetGraphic as Image;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> _toggles = new List<Toggle>();
    }

    public class Toggle : Selectable
    {
        bool _isOn;
        ToggleGroup _group;

        public ToggleGroup group
        {
            get => _group;
            set
            {
                _group?._toggles.RemoveRef(this);
                _group = value;
                value?._toggles.Add(this);
                if (_isOn && isActiveAndEnabled) SwitchOthersOff();
            }
        }

        public bool isOn
        {
            get => _isOn;
            // Setting the value calls no listeners, since this Toggle has no onValueChanged event,
            // unlike Unity's.
            set
            {
                _isOn = value;
                if (value && isActiveAndEnabled) SwitchOthersOff();
            }
        }

        void SwitchOthersOff()
        {
            if (_group == null) return;
            foreach (Toggle t in _group._toggles.ToArray())
                if (t != this && t._isOn && t.isActiveAndEnabled) t._isOn = false;
        }
    }

    public class Slider : Selectable
    {
        float _value;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public float value { get => _value; set => _value = System.Math.Clamp(value, minValue, System.Math.Max(minValue, maxValue)); }
    }

    public class Scrollbar : Selectable
    {
        float _value;
        public float value { get => _value; set => _value = System.Math.Clamp(value, 0f, 1f); }
    }

    public class InputField : Selectable
    {
        string _text = "";
        public string text { get => _text; set => _text = value ?? ""; }
        /// <summary>
        /// Both calls do nothing here; Unity's move keyboard focus into the field and out of it.
        /// </summary>
        public void ActivateInputField() { }
        public void DeactivateInputField() { }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }

    public abstract class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, LowerRight = 3 }

        public Corner startCorner { get; set; }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ScaleWithScreenSize = 1 }

        public ScaleMode uiScaleMode { get; set; }
        public float matchWidthOrHeight { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }

    public class GraphicRaycaster : UIBehaviour { }

    public class Shadow : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Outline : Shadow { }
}
