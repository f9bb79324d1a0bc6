// Stand-in for Doozy.Engine.UI.UIButton, UIButtonBehavior and UIAction (Doozy UI asset): click behaviours the host triggers with ExecuteClick or OnPointerClick.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Doozy.Engine.UI
{
    public class UIAction
    {
        [field: NonSerialized]
        public Action<GameObject> Action { get; set; }
        public UnityEvent Event { get; set; } = new UnityEvent();

        public void Invoke(GameObject source)
        {
            Event.Invoke();
            Action?.Invoke(source);
        }
    }

    public class UIButtonBehavior
    {
        public bool Enabled { get; set; }
        public UIAction OnTrigger { get; set; } = new UIAction();

        public UIButtonBehavior(bool enabled)
        {
            Enabled = enabled;
        }
    }

    public class UIButton : MonoBehaviour, IPointerClickHandler
    {
        public bool Interactable { get; set; } = true;
        public UIButtonBehavior OnClick { get; set; } = new UIButtonBehavior(true);
        public UIButtonBehavior OnRightClick { get; set; } = new UIButtonBehavior(false);

        public void ExecuteClick(bool debug = false)
        {
            Execute(OnClick);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled)
            {
                return;
            }

            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Execute(OnClick);
            }
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                Execute(OnRightClick);
            }
        }

        private void Execute(UIButtonBehavior behavior)
        {
            if (!Interactable || !behavior.Enabled)
            {
                return;
            }

            behavior.OnTrigger.Invoke(gameObject);
        }
    }
}
