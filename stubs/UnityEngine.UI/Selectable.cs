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

        private bool isOnValue;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => isOnValue;
            set
            {
                if (isOnValue == value)
                {
                    return;
                }

                isOnValue = value;
                onValueChanged.Invoke(isOnValue);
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

        private float current;

        public float minValue = 0f;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get => current;
            set
            {
                float newValue = Mathf.Clamp(value, minValue, maxValue);
                if (current == newValue)
                {
                    return;
                }

                current = newValue;
                onValueChanged.Invoke(current);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        private float current;

        public float value
        {
            get => current;
            set => current = Mathf.Clamp01(value);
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

        private int current;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value
        {
            get => current;
            set
            {
                int newValue = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                if (current == newValue)
                {
                    return;
                }

                current = newValue;
                onValueChanged.Invoke(current);
            }
        }

        public void RefreshShownValue()
        {
        }
    }
}
