/*
 * Opens, closes or toggles the view named viewName through the scene's UIDirector. Start hooks
 * OnButtonClick onto the required UIButtonProxy, and each click dispatches on buttonMode to one of
 * three public methods, which can also be called directly. Each method does nothing when viewName
 * is empty or no UIDirector is found for this GameObject. Each call builds a fresh DynamicObject
 * that carries this GameObject under the "*gameObject*" key.
 */
using DORLABEX.Util;
using UnityEngine;

namespace DORLABEX.UI
{
    [RequireComponent(typeof(UIButtonProxy))]
    public class UIViewButton : MonoBehaviour
    {
        private const string TAG = "UIViewButton";

        public enum ButtonMode
        {
            [Aka("打开")]
            Open,
            [Aka("关闭")]
            Close,
            [Aka("打开<->关闭")]
            Toggle,
        }

        /// <summary>
        /// View key passed to UIDirector; leaving it empty turns every action of this component
        /// into a no-op.
        /// </summary>
        [Aka("View名称", "#00ff00")]
        public string viewName;
        [Aka("控制模式", "#00ff00")]
        public ButtonMode buttonMode;

        public void ToggleView()
        {
            if (!string.IsNullOrEmpty(viewName))
            {
                UIDirector ui = DORLABEX.View.SceneScriptBase.GetUIDirector(gameObject);
                if (null != ui)
                {
                    DynamicObject dob = new DynamicObject();
                    dob.Set("*gameObject*", gameObject);
                    // The same DynamicObject is passed as both arguments.
                    ui.ToggleView(viewName, dob, dob);
                }
            }
        }

        public void OpenView()
        {
            if (!string.IsNullOrEmpty(viewName))
            {
                UIDirector ui = DORLABEX.View.SceneScriptBase.GetUIDirector(gameObject);
                if (null != ui)
                {
                    DynamicObject dob = new DynamicObject();
                    dob.Set("*gameObject*", gameObject);
                    ui.OpenView(viewName, dob);
                }
            }
        }

        public void CloseView()
        {
            if (!string.IsNullOrEmpty(viewName))
            {
                UIDirector ui = DORLABEX.View.SceneScriptBase.GetUIDirector(gameObject);
                if (null != ui)
                {
                    DynamicObject dob = new DynamicObject();
                    dob.Set("*gameObject*", gameObject);
                    ui.CloseView(viewName, dob);
                }
            }
        }

        /// <summary>
        /// 按钮的回调函数
        /// </summary>
        private void OnButtonClick()
        {
            // Any buttonMode value outside the three listed cases makes the click do nothing.
            switch (buttonMode)
            {
                case ButtonMode.Open:
                    OpenView();
                    break;
                case ButtonMode.Close:
                    CloseView();
                    break;
                case ButtonMode.Toggle:
                    ToggleView();
                    break;
            }
        }

        private void Start()
        {
            UIButtonProxy btnProxy = GetComponent<UIButtonProxy>();
            if (null != btnProxy)
            {
                // OnButtonClick is attached only if the proxy is found; 1000 is passed as the
                // second argument to Add.
                btnProxy.onClick.Add(OnButtonClick, 1000);
            }
        }
    }
}
