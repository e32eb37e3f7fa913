/*
 * Settlement panel whose one button, wired through the proxy's underlying Button in ViewDidLoad,
 * equips the named weapon and raises a player level-up event.
 */
using DORLABEX.View;
using DORLABEX.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UISettlePanel : ViewScriptBase
    {
        const string TAG = "UISettlePanel";
        [SerializeField] protected UIButtonProxy _refGetCarBtn;
        public UIButtonProxy refGetCarBtn { get { return _refGetCarBtn;} }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            refGetCarBtn.button.onClick.AddListener(OnGetCarBtnClick);
        }

        void OnGetCarBtnClick()
        {
            // The weapon switch is emitted before the level-up event, and the level-up carries an
            // amount of 1.
            GlobalEvent.switchPlayerWeapon.Emit(WeaponName.割草车);
            GlobalEvent.onPlayerLevelUp.Emit(1);
        }
    }
}
