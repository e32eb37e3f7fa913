using System;
using DORLABEX.EventDispacher;
using UnityEngine;
using UnityEngine.UI;

namespace DORLABEX.UI
{
    /// <summary>
    /// Sits beside a Button: its clicks are emitted through onClick, and individControl holds
    /// one-shot commands on the button (dontInteract makes it non-interactable).
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class UIButtonProxy : MonoBehaviour
    {
        /// <summary>
        /// Emitted on each click of the button. Not serialized, so a clone starts with no receivers.
        /// </summary>
        [NonSerialized]
        public LazySignal onClick;

        private Button _button;
        private Controls _individControl;

        public Button button => _button != null ? _button : (_button = GetComponent<Button>());

        public Controls individControl => _individControl ??= new Controls(this);

        private void Awake()
        {
            if (button != null)
            {
                button.onClick.AddListener(HandleClick);
            }
        }

        private void HandleClick()
        {
            onClick.Emit();
        }

        public sealed class Controls
        {
            private readonly UIButtonProxy _owner;

            public Controls(UIButtonProxy owner)
            {
                _owner = owner;
            }

            public Command dontInteract => new Command(() => _owner.button.interactable = false);
        }

        public readonly struct Command
        {
            private readonly Action _action;

            public Command(Action action)
            {
                _action = action;
            }

            public void Do()
            {
                _action?.Invoke();
            }
        }
    }
}
