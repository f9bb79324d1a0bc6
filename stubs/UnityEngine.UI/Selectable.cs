// Stand-in for UnityEngine.UI.Selectable, Button, Toggle, Slider, Scrollbar and Dropdown (Unity UI package): state holders; the host clicks through OnPointerClick or onClick.Invoke().
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public virtual void Select()
        {
        }

        protected bool IsClickable(PointerEventData eventData)
        {
            return eventData.button == PointerEventData.InputButton.Left && interactable && isActiveAndEnabled;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsClickable(eventData))
            {
                return;
            }

            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }

                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsClickable(eventData))
            {
                return;
            }

            isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float m_Value;

        public float minValue = 0f;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get => m_Value;
            set
            {
                float newValue = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == newValue)
                {
                    return;
                }

                m_Value = newValue;
                onValueChanged.Invoke(m_Value);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        private float m_Value;

        public float value
        {
            get => m_Value;
            set => m_Value = Mathf.Clamp01(value);
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }
            public Sprite image { get; set; }

            public OptionData()
            {
            }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        private int m_Value;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value
        {
            get => m_Value;
            set
            {
                int newValue = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                if (m_Value == newValue)
                {
                    return;
                }

                m_Value = newValue;
                onValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
        }
    }
}
