// Stand-in for TextMeshPro's TMP_InputField (TMPro package): the edited text with its limit and events; no on-screen keyboard.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable, ISubmitHandler
    {
        public enum ContentType
        {
            Standard = 0,
            Autocorrected = 1,
            IntegerNumber = 2,
            DecimalNumber = 3,
            Alphanumeric = 4,
            Name = 5,
            EmailAddress = 6,
            Password = 7,
            Pin = 8,
            Custom = 9
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        /// <summary>
        /// The content type is stored only: in this stub it never filters or changes the text.
        /// TextMeshPro, by contrast, drops characters that the content type does not allow when
        /// text is set.
        /// </summary>
        [SerializeField] private ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private SubmitEvent m_OnSubmit = new SubmitEvent();
        [SerializeField] private SelectionEvent m_OnSelect = new SelectionEvent();
        [SerializeField] private SelectionEvent m_OnDeselect = new SelectionEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] private bool m_ReadOnly;

        [NonSerialized] private bool m_IsFocused;

        public TMP_Text textComponent { get => m_TextComponent; set => m_TextComponent = value; }
        public Graphic placeholder { get => m_Placeholder; set => m_Placeholder = value; }
        public ContentType contentType { get => m_ContentType; set => m_ContentType = value; }
        public bool readOnly { get => m_ReadOnly; set => m_ReadOnly = value; }
        public bool isFocused => m_IsFocused;
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public SubmitEvent onSubmit { get => m_OnSubmit; set => m_OnSubmit = value; }
        public SelectionEvent onSelect { get => m_OnSelect; set => m_OnSelect = value; }
        public SelectionEvent onDeselect { get => m_OnDeselect; set => m_OnDeselect = value; }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public int characterLimit
        {
            get => m_CharacterLimit;
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                SetText(m_Text, true);
            }
        }

        public string text
        {
            get => m_Text;
            set => SetText(value, true);
        }

        public void SetTextWithoutNotify(string input)
        {
            SetText(input, false);
        }

        private void SetText(string value, bool sendCallback)
        {
            value ??= string.Empty;
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value) return;
            m_Text = value;
            if (m_TextComponent != null) m_TextComponent.text = value;
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(value);
            if (sendCallback) m_OnValueChanged.Invoke(value);
        }

        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable()) return;
            // Focus is gained at once here. In TextMeshPro the field activates on its next update,
            // so isFocused turns true a frame later.
            m_IsFocused = true;
        }

        public void DeactivateInputField(bool clearSelection = false)
        {
            if (!m_IsFocused) return;
            m_IsFocused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            m_OnSelect.Invoke(m_Text);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            m_OnDeselect.Invoke(m_Text);
            base.OnDeselect(eventData);
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnSubmit.Invoke(m_Text);
            DeactivateInputField();
        }
    }
}
