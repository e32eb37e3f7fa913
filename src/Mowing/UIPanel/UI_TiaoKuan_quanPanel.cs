/*
 * Terms panel holding separate iOS and Android content trees under one scroll view. On load it
 * picks one by GlobalParameters.IsIOS, makes it the scroll view's content, and shows only that
 * tree.
 */
using DORLABEX.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UI_TiaoKuan_quanPanel : ViewScriptBase
    {
        const string TAG = "UI_TiaoKuan_quanPanel";
        [SerializeField] protected RectTransform _refAndroidContent;
        public RectTransform refAndroidContent { get { return _refAndroidContent;} }
        [SerializeField] protected RectTransform _refIosContent;
        public RectTransform refIosContent { get { return _refIosContent;} }
        [SerializeField] protected ScrollRect _refScrollView;
        public ScrollRect refScrollView { get { return _refScrollView;} }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            bool isiOS = GlobalParameters.IsIOS;
            // The scroll view's content is reassigned so scrolling moves the visible tree, not the
            // one about to be hidden.
            refScrollView.content = isiOS ? refIosContent : refAndroidContent;
            refIosContent.gameObject.SetActive(isiOS);
            refAndroidContent.gameObject.SetActive(!isiOS);
        }
    }
}
