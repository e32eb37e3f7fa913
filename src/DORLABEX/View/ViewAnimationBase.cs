/*
 * Unity component that runs the Play callback one second later via Invoke; a repeated Play
 * restarts the timer and Stop cancels it and drops the callback.
 */
using System;
using UnityEngine;

namespace DORLABEX.View
{
    public class ViewAnimationBase : MonoBehaviour
    {
        protected Action _onComplete;

        public virtual void Play(Action onComplete)
        {
            _onComplete = onComplete;

            CancelInvoke("_LetItGo");
            Invoke("_LetItGo", 1);
        }

        public virtual void Stop()
        {
            CancelInvoke("_LetItGo");

            _onComplete = null;
        }

        private void _LetItGo()
        {
            _onComplete?.Invoke();
        }
    }
}
