// Stand-in for Unity's UnityEngine.UI.Selectable (Unity UI): interactable state, selection and the colour-tint / sprite-swap transitions.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock : IEquatable<ColorBlock>
    {
        [SerializeField] private Color m_NormalColor;
        [SerializeField] private Color m_HighlightedColor;
        [SerializeField] private Color m_PressedColor;
        [SerializeField] private Color m_SelectedColor;
        [SerializeField] private Color m_DisabledColor;
        [SerializeField] private float m_ColorMultiplier;
        [SerializeField] private float m_FadeDuration;

        public Color normalColor { get => m_NormalColor; set => m_NormalColor = value; }
        public Color highlightedColor { get => m_HighlightedColor; set => m_HighlightedColor = value; }
        public Color pressedColor { get => m_PressedColor; set => m_PressedColor = value; }
        public Color selectedColor { get => m_SelectedColor; set => m_SelectedColor = value; }
        public Color disabledColor { get => m_DisabledColor; set => m_DisabledColor = value; }
        public float colorMultiplier { get => m_ColorMultiplier; set => m_ColorMultiplier = value; }
        public float fadeDuration { get => m_FadeDuration; set => m_FadeDuration = value; }

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            m_NormalColor = new Color(1f, 1f, 1f, 1f),
            m_HighlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            m_PressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f),
            m_SelectedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            m_DisabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f),
            m_ColorMultiplier = 1f,
            m_FadeDuration = 0.1f
        };

        public bool Equals(ColorBlock other)
        {
            return normalColor.Equals(other.normalColor) && highlightedColor.Equals(other.highlightedColor) && pressedColor.Equals(other.pressedColor)
                && selectedColor.Equals(other.selectedColor) && disabledColor.Equals(other.disabledColor)
                && colorMultiplier == other.colorMultiplier && fadeDuration == other.fadeDuration;
        }

        public override bool Equals(object obj) => obj is ColorBlock other && Equals(other);

        public override int GetHashCode() => normalColor.GetHashCode() ^ pressedColor.GetHashCode() ^ fadeDuration.GetHashCode();

        public static bool operator ==(ColorBlock a, ColorBlock b) => a.Equals(b);

        public static bool operator !=(ColorBlock a, ColorBlock b) => !a.Equals(b);
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite selectedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition
        {
            None = 0,
            ColorTint = 1,
            SpriteSwap = 2,
            Animation = 3
        }

        protected enum SelectionState
        {
            Normal = 0,
            Highlighted = 1,
            Pressed = 2,
            Selected = 3,
            Disabled = 4
        }

        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        [SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] private SpriteState m_SpriteState;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        [NonSerialized] private bool isPointerInside;
        [NonSerialized] private bool isPointerDown;
        [NonSerialized] private bool hasSelection;

        public Transition transition
        {
            get => m_Transition;
            set
            {
                m_Transition = value;
                OnSetProperty();
            }
        }

        public ColorBlock colors
        {
            get => m_Colors;
            set
            {
                m_Colors = value;
                OnSetProperty();
            }
        }

        public SpriteState spriteState
        {
            get => m_SpriteState;
            set
            {
                m_SpriteState = value;
                OnSetProperty();
            }
        }

        public Graphic targetGraphic
        {
            get => m_TargetGraphic;
            set
            {
                m_TargetGraphic = value;
                OnSetProperty();
            }
        }

        public Image image
        {
            get => m_TargetGraphic as Image;
            set => m_TargetGraphic = value;
        }

        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
                OnSetProperty();
            }
        }

        // Interactable itself and not turned off by a CanvasGroup above it.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            // Walks the parents on every call and reads only the first CanvasGroup on each object,
            // skipping disabled ones; Unity caches this result whenever the groups change and
            // checks every CanvasGroup on each object.
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group == null || !group.enabled) continue;
                if (!group.interactable) return false;
                if (group.ignoreParentGroups) break;
            }
            return true;
        }

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable()) return SelectionState.Disabled;
                if (isPointerDown) return SelectionState.Pressed;
                if (hasSelection) return SelectionState.Selected;
                if (isPointerInside) return SelectionState.Highlighted;
                return SelectionState.Normal;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Unlike Unity, enabling does not add this to a shared list of selectables, so this
            // stub offers no navigation between them.
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject) hasSelection = true;
            isPointerDown = false;
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable()
        {
            isPointerInside = false;
            isPointerDown = false;
            hasSelection = false;
            // When the object is being deactivated this call returns at once, so the graphic keeps
            // its last tint or sprite; Unity instead clears the state at once here, resetting the
            // tint to white or removing the override sprite.
            DoStateTransition(currentSelectionState, true);
            base.OnDisable();
        }

        private void OnSetProperty()
        {
            DoStateTransition(currentSelectionState, !gameObject.activeInHierarchy);
        }

        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            if (!gameObject.activeInHierarchy) return;
            Color tintColor;
            Sprite transitionSprite;
            switch (state)
            {
                case SelectionState.Highlighted:
                    tintColor = m_Colors.highlightedColor;
                    transitionSprite = m_SpriteState.highlightedSprite;
                    break;
                case SelectionState.Pressed:
                    tintColor = m_Colors.pressedColor;
                    transitionSprite = m_SpriteState.pressedSprite;
                    break;
                case SelectionState.Selected:
                    tintColor = m_Colors.selectedColor;
                    transitionSprite = m_SpriteState.selectedSprite;
                    break;
                case SelectionState.Disabled:
                    tintColor = m_Colors.disabledColor;
                    transitionSprite = m_SpriteState.disabledSprite;
                    break;
                default:
                    tintColor = m_Colors.normalColor;
                    transitionSprite = null;
                    break;
            }
            // Animation does nothing here, the same as None; in Unity it fires the matching
            // trigger on the Animator.
            switch (m_Transition)
            {
                case Transition.ColorTint:
                    if (m_TargetGraphic != null)
                        m_TargetGraphic.CrossFadeColor(tintColor * m_Colors.colorMultiplier, instant ? 0f : m_Colors.fadeDuration, true, true);
                    break;
                case Transition.SpriteSwap:
                    if (image != null) image.overrideSprite = transitionSprite;
                    break;
            }
        }

        protected bool IsHighlighted()
        {
            return IsActive() && IsInteractable() && isPointerInside && !isPointerDown && !hasSelection;
        }

        protected bool IsPressed()
        {
            return IsActive() && IsInteractable() && isPointerDown;
        }

        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting) return;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            // Selects on every left press while interactable; Unity skips this when the
            // selectable's navigation mode is None, and this stub has no navigation.
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            isPointerDown = true;
            DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            isPointerDown = false;
            DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            isPointerInside = true;
            DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            isPointerInside = false;
            DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            hasSelection = true;
            DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            hasSelection = false;
            DoStateTransition(currentSelectionState, false);
        }
    }
}
