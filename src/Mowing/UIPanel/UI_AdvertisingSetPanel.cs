/*
 * Settings panel with one ads toggle whose background image fades out when the toggle is on and
 * back in when it is off.
 */
using DG.Tweening;
using DORLABEX.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UI_AdvertisingSetPanel : ViewScriptBase
    {
        const string TAG = "UI_AdvertisingSetPanel";
        [SerializeField] protected Toggle _refAdsTgl;
        public Toggle refAdsTgl { get { return _refAdsTgl;} }

        Image tglBg;
        void Awake()
        {
            // GetComponentInChildren checks the toggle's own GameObject first, so an Image on the
            // toggle itself is taken before any child.
            tglBg = refAdsTgl.GetComponentInChildren<Image>();
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            refAdsTgl.onValueChanged.AddListener(OnAdsTglIsOn);
        }
        void OnAdsTglIsOn(bool isOn)
        {
            SetTglState(tglBg, isOn);
        }
        void SetTglState(Image bg, bool isOn)
        {
            // Target alpha is 0 when on and 1 when off, over 0.1 s.
            bg.DOFade(isOn ? 0 : 1, 0.1f);
        }
    }
}
