/*
 * Defines Play and Stop, with an onComplete callback for Play, and no-op defaults; the DOTween
 * variant keeps the view passed to its constructor and a target object set later.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DORLABEX.View
{
    public class ViewAnimation
    {
        public virtual void Play(Action onComplete)
        {
        }

        public virtual void Stop()
        {
        }
    }

    public class ViewAnimationDOTween : ViewAnimation
    {
        protected ViewScriptBase _view;
        protected int _playCount = 0;

        private GameObject _tweenGO;
        private int _tweenCount;
        private int _tweenCompleted;
        private Action _onAllComplete;
        private List<Tween> _tweens;

        public ViewAnimationDOTween(ViewScriptBase view)
        {
            _view = view;
        }

        /// <summary>
        /// Only stores the reference; nothing here checks it.
        /// </summary>
        public void SetTweenGO(GameObject go)
        {
            _tweenGO = go;
        }

        public override void Play(Action onComplete)
        {
        }

        public override void Stop()
        {
        }
    }
}
