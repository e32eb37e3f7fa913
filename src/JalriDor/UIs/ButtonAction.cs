/*
 * Adds press feedback to a UI Button with DOTween: a shrink while the pointer is down over it, a
 * bounce on release, and a shake when it is pressed while not interactable. isDown and isEnter
 * track press and hover, so the shrink applies only while both hold. Each instance sits in a
 * static list from Awake to OnDestroy, which the static methods walk to set isActive on all
 * buttons or on the one owning a given Button. When isActive is false, every handler returns at
 * once.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace JalriDor.UIs
{
    /// <summary>
    /// 按钮的动作
    /// </summary>
    [DisallowMultipleComponent]
    public class ButtonAction : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
    {
        /// <summary>
        /// Replaces the captured scale only when x or y is positive, so a zero or negative value
        /// falls back to the transform's scale.
        /// </summary>
        [Header("原始尺寸"), Tooltip("该值 ≠ zero时  程序才会使用")]
        public Vector3 originSize;

        /// <summary>
        /// 按钮组件
        /// </summary>
        private Button _button;
        /// <summary>
        /// 所有按钮动画
        /// </summary>
        private static List<ButtonAction> _buttonActions = new List<ButtonAction>();

        /// <summary>
        /// 鼠标的按下 状态标记
        /// </summary>
        private bool isDown;
        /// <summary>
        /// 鼠标的进入 的状态标记
        /// </summary>
        private bool isEnter;
        /// <summary>
        /// 按钮的动作激活状态
        /// </summary>
        public bool isActive = true;

        /// <summary>
        /// Rest scale that the press, release and exit tweens all scale from or return to.
        /// </summary>
        private Vector3 myScale;

        void Awake()
        {
            myScale = transform.localScale;
            _buttonActions.Add(this);
            if (originSize.x > 0 || originSize.y > 0)
            {
                myScale = originSize;
            }
            _button = GetComponent<Button>();
        }

        void Start()
        {
            isDown = false;
            isEnter = false;
        }

        void OnDestroy()
        {
            _buttonActions.Remove(this);
        }

        /// <summary>
        /// 遍历所有按钮动作
        /// </summary>
        /// <param name="state"></param>
        public static void SwitchActionState(bool state)
        {
            for (int i = 0; i < _buttonActions.Count; i++)
            {
                _buttonActions[i].isActive = state;
            }
        }
        /// <summary>
        /// 按照按钮组件 切换指定按钮动作的激活状态
        /// </summary>
        /// <param name="button"></param>
        /// <param name="state"></param>
        public static void SwitchActiveByButton(Button button, bool state)
        {
            for (int i = 0; i < _buttonActions.Count; i++)
            {
                // Only the first instance whose Button matches is changed, since the loop returns
                // after it.
                if (button == _buttonActions[i]._button)
                {
                    _buttonActions[i]._button.enabled = state;
                    _buttonActions[i]._button.interactable = state;
                    _buttonActions[i].isActive = state;
                    return;
                }
            }
        }

        /// <summary>
        /// 当鼠标按下的时候 缩小按钮 不可点击时抖动按钮
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (!isActive) return;

            isDown = true;
            if (isEnter)
            {
                if (_button.interactable)
                {

                    // Shrink while pressed over an interactable button; with a rest scale of
                    // (1,1,1) this tweens to 0.95 over 0.1 seconds.
                    transform.DOScale(myScale * 0.95f, .1f);
                }
                else
                {
                    // A press on a non-interactable button disables this instance for the
                    // 0.3-second shake, blocking further handlers until the tween's completion
                    // callback sets isActive back.
                    isActive = false;
                    transform.DOShakePosition(.3f, new Vector3(10, 0)).onComplete = () =>
                    {
                        isActive = true;
                    };
                }
            }
        }

        /// <summary>
        /// 当鼠标抬起的时候 恢复按钮的大小 如果这个按钮是可以点击的状态的话 会有一个弹跳的效果
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (!isActive) return;
            if (!isDown) return;
            isDown = false;
            // isDown is cleared before this check, so releasing outside the button ends the press
            // without a bounce.
            if (!isEnter) return;

            Sequence seq = DOTween.Sequence();
            if (_button.interactable)
            {
                // Bounce: jump to 110% in 0.016 seconds, then settle back to the rest scale over
                // 0.1 seconds.
                seq.Append(transform.DOScale(myScale * 1.1f, 0.016f));
                seq.Append(transform.DOScale(myScale, .1f));
            }
        }

        /// <summary>
        /// 当鼠标进入的时候 如果已按下则缩小按钮
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!isActive) return;
            isEnter = true;
            if (isDown)
            {
                if (_button.interactable)
                {
                  
                    transform.DOScale(myScale * 0.95f, .1f);
                }
            }
        }

        /// <summary>
        /// 当鼠标退出
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            if (!isActive) return;
            if (!isEnter) return;
            isEnter = false;
            if (!isDown) return;
            if (_button.interactable)
            {
                // Dragging out while pressed snaps straight back to the rest scale with a
                // zero-length tween.
                transform.DOScale(myScale, 0f);
            }
        }
    }
}
