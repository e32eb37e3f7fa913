using DORLABEX.UI;
using DORLABEX.View.Attributes;
using UnityEngine;

namespace DORLABEX.View
{
    /// <summary>
    /// 视图脚本基类。
    /// Load (PreViewLoad, ViewDidLoad) runs once, on the first Open, after the panel's own Awake.
    /// Open shows the view: ViewWillOpen, the ViewAnimationOpen unless ignored, ViewDidOpen.
    /// Close plays the ViewAnimationClose unless ignored, then hides the view; a view that is not a
    /// preset of its UIDirector (made from resources) is destroyed and is Destroying meanwhile.
    /// </summary>
    [ViewScript]
    public class ViewScriptBase : MonoBehaviour
    {
        public enum State
        {
            None,
            Opening,
            Opened,
            Closing,
            Closed,
            Destroying
        }

        public State viewState { get; private set; }

        private bool _loaded;

        /// <summary>
        /// A preset view active when its scene starts opens by itself.
        /// </summary>
        protected virtual void Start()
        {
            if (viewState == State.None)
            {
                Open(null, true);
            }
        }

        protected virtual void PreViewLoad()
        {
        }

        public virtual void ViewDidLoad()
        {
        }

        public virtual void ViewWillOpen()
        {
        }

        public virtual void ViewDidOpen()
        {
        }

        public void Open(object args = null, bool ignoreAnimation = false)
        {
            if (viewState == State.Destroying)
            {
                return;
            }
            StopAnimation<ViewAnimationClose>();
            gameObject.SetActive(true);
            if (!_loaded)
            {
                _loaded = true;
                PreViewLoad();
                ViewDidLoad();
            }
            viewState = State.Opening;
            ViewWillOpen();
            var anim = ignoreAnimation || !gameObject.activeInHierarchy ? null : GetComponent<ViewAnimationOpen>();
            if (anim != null)
            {
                anim.Play(OnOpenAnimationDone);
            }
            else
            {
                OnOpenAnimationDone();
            }
        }

        private void OnOpenAnimationDone()
        {
            if (viewState == State.Opening)
            {
                viewState = State.Opened;
                ViewDidOpen();
            }
        }

        public void Close(object args = null, bool ignoreAnimation = false)
        {
            if (viewState == State.Destroying || viewState == State.Closing)
            {
                return;
            }
            StopAnimation<ViewAnimationOpen>();
            var ui = SceneScriptBase.GetUIDirector(gameObject);
            if (ui == null)
            {
                ui = FindObjectOfType<UIDirector>();
            }
            // Preset views are kept for the next open; views made from resources go away.
            viewState = ui != null && !ui.IsPresetView(name) ? State.Destroying : State.Closing;
            var anim = ignoreAnimation || !gameObject.activeInHierarchy ? null : GetComponent<ViewAnimationClose>();
            if (anim != null)
            {
                anim.Play(OnCloseAnimationDone);
            }
            else
            {
                OnCloseAnimationDone();
            }
        }

        public void CloseSelf(object args = null, bool ignoreAnimation = false)
        {
            Close(args, ignoreAnimation);
        }

        private void OnCloseAnimationDone()
        {
            gameObject.SetActive(false);
            if (viewState == State.Destroying)
            {
                Destroy(gameObject);
            }
            else if (viewState == State.Closing)
            {
                viewState = State.Closed;
            }
        }

        private void StopAnimation<T>() where T : ViewAnimationBase
        {
            var anim = GetComponent<T>();
            if (anim != null)
            {
                anim.Stop();
            }
        }
    }
}
