using DORLABEX.Util;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DORLABEX.UI
{
    public class ContinuousClicks : MonoBehaviour, IPointerClickHandler
    {
        public delegate void OnClick();

        public event OnClick onClick = () => { };

        protected int _clickCount = 0;
        protected float _lastClickTime = 0f;

        protected float _clickInterval = 200 / 1000.0f;
        public float clickInterval
        {
            get { return _clickInterval; }
            set { _clickInterval = value; }
        }

        public void OnPointerClick(PointerEventData pointerEventData)
        {
            float t = Time.unscaledTime;
            float diff = t - _lastClickTime;
            // Six clicks, each within 0.2 s of the previous one, fire onClick. A slower click
            // starts a new run and counts as its first click.
            // Unscaled time ignores timeScale.
            if (_clickCount == 0 || diff <= _clickInterval)
            {
                _lastClickTime = t;
                ++_clickCount;
                if (_clickCount >= 6)
                {
                    _clickCount = 0;
                    onClick();
                }
            }
            else
            {
                _lastClickTime = t;
                _clickCount = 1;
            }
        }
    }
}
