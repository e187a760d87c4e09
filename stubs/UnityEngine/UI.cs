// Stand-in for the Unity engine: UnityEngine.UI components. Properties hold their values; buttons, toggles and input
// fields raise their events; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        Material m;
        public Material material { get => m ??= new Material(); set => m = value; } // Unity gives a default material
        public RectTransform rectTransform => transform as RectTransform;
    }
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public bool preserveAspect { get; set; }
    }

    public class Text : MaskableGraphic
    {
        string value = "";
        public string text { get => value; set => this.value = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public float lineSpacing { get; set; } = 1;
        public TextAnchor alignment { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap }
        public bool interactable { get; set; } = true;
        public Transition transition { get; set; } = Transition.ColorTint;
        public Graphic targetGraphic { get; set; }
        public SpriteState spriteState { get; set; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public enum ToggleTransition { None, Fade }
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        ToggleGroup toggleGroup;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public ToggleTransition toggleTransition { get; set; } = ToggleTransition.Fade;
        public Graphic graphic { get; set; }

        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                toggleGroup?.toggles.Remove(this);
                toggleGroup = value;
                value?.toggles.Add(this);
                if (on) value?.TurnedOn(this);
            }
        }

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (value) toggleGroup?.TurnedOn(this);
                onValueChanged.Invoke(value);
            }
        }

        // A click flips it, as Unity's does; the one that is on in a group stays on (and says so again).
        public void OnPointerClick(PointerEventData eventData)
        {
            // Unity also ignores the click when the toggle is not active, but this stub checks
            // only interactable.
            if (!interactable) return;
            if (on && toggleGroup != null) onValueChanged.Invoke(true);
            else isOn = !on;
        }
    }

    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
        internal void TurnedOn(Toggle toggle)
        {
            foreach (var t in toggles.ToArray()) if (t != toggle) t.isOn = false;
        }
        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// This is a plain value in this stub, while Unity clamps it to the slider's range and
        /// raises onValueChanged when it changes.
        /// </summary>
        public float value { get; set; }
        public RectTransform fillRect { get; set; }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        public enum ContentType { Standard, EmailAddress = 6 }
        public class OnChangeEvent : UnityEvent<string> { }

        string value = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public int characterLimit { get; set; }
        public ContentType contentType { get; set; }
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public bool shouldHideMobileInput { get; set; }

        // The shown text follows the value, as Unity's InputField does on its next frame.
        public string text
        {
            get => value;
            // Only the character limit is applied here, while Unity also validates characters for
            // the content type (as for EmailAddress) and drops line breaks in a single-line field.
            set
            {
                var v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (textComponent != null) textComponent.text = v;
                if (v == this.value) return;
                this.value = v;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>
        /// Clicking does nothing in this stub, while Unity's InputField selects itself and starts
        /// editing on a click.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { }
    }

    // Dragging moves the content with the pointer (no inertia).
    public class ScrollRect : Behaviour, IDragHandler
    {
        /// <summary>
        /// This stub has no horizontal switch, no clamping to the content bounds or elasticity, and
        /// never sets velocity, unlike Unity's ScrollRect.
        /// </summary>
        public void OnDrag(PointerEventData eventData) => content.anchoredPosition += new Vector2(eventData.delta.x, vertical ? eventData.delta.y : 0);
        public RectTransform content { get; set; }
        public bool vertical { get; set; } = true;
        public float scrollSensitivity { get; set; } = 1;
        public Vector2 velocity { get; set; }
    }

    public class Shadow : Behaviour
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1, -1);
    }
    public class Outline : Shadow { }

    public class CanvasScaler : Behaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }
        public enum ScreenMatchMode { MatchWidthOrHeight }
        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float referencePixelsPerUnit { get; set; } = 100;
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
    }

    public class GraphicRaycaster : Behaviour
    {
        public enum BlockingObjects { None, ThreeD = 2 }
        public BlockingObjects blockingObjects { get; set; }
        public bool ignoreReversedGraphics { get; set; } = true;
    }

    public static class LayoutUtility
    {
        // Rough text layout: one line per '\n' at the font size; other elements keep their height.
        public static float GetPreferredHeight(RectTransform rect)
        {
            var text = rect.GetComponent<Text>();
            if (text == null) return rect.rect.height;
            return text.text.Split('\n').Length * text.fontSize * text.lineSpacing;
        }
    }
}
