/*
 * Lets the user enter grass area length, width, density, size and height, then rebuilds the ground
 * with them. Clicking Set parses the five inputs into a stored GrassAreaProperty, calls
 * GroundManager.InitGround and closes the panel. Whenever GroundManager raises
 * setCurrentAreaProperty, this panel copies the stored nonzero values onto the GrassManager it
 * receives.
 */
using DORLABEX.EventDispacher;
using DORLABEX.UI;
using DORLABEX.View;
using TMPro;
using UnityEngine;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]
    public class UIGrassAreaSettingPanel : ViewScriptBase
    {
        private GroundManager _groundManager;
        /// <summary>
        /// Replaced on each Set click and read each time the area-property event fires.
        /// </summary>
        private GroundManager.GrassAreaProperty _areaProperty;
        private const string TAG = "UIGrassAreaSettingPanel";

        [SerializeField] protected TMP_InputField _refGrassAreaLengthInput;
        [SerializeField] protected TMP_InputField _refGrassAreaWidthInput;
        [SerializeField] protected TMP_InputField _refGrassDensityInput;
        [SerializeField] protected TMP_InputField _refGrassHeightInput;
        [SerializeField] protected TMP_InputField _refGrassSizeInput;
        [SerializeField] protected UIButtonProxy _refSetBtn;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            _groundManager = FindObjectOfType<GroundManager>();
            _groundManager.setCurrentAreaProperty.Add(OnSetAreaProperty);
            refSetBtn.button.onClick.AddListener(OnSetBtnClick);
        }

        private void OnSetAreaProperty(GrassManager grassManager)
        {
            // Zero means "keep the GrassManager's own value", so entering 0 cannot set a field to
            // zero. For example, width 0 and length 50 changes only grassAreaLength. Negative
            // values are passed through.
            if (_areaProperty.areaWidth != 0)
            {
                grassManager.grassAreaWidth = _areaProperty.areaWidth;
            }
            if (_areaProperty.areaLength != 0)
            {
                grassManager.grassAreaLength = _areaProperty.areaLength;
            }
            if (_areaProperty.grassDensity != 0)
            {
                grassManager.grassDensity = _areaProperty.grassDensity;
            }
            if (_areaProperty.grassSize != 0)
            {
                grassManager.grassSize = _areaProperty.grassSize;
            }
            if (_areaProperty.grassHeight!= 0)
            {
                grassManager.grassHeight = _areaProperty.grassHeight;
            }
        }

        private void OnSetBtnClick()
        {
            // Stored before InitGround is called, so any setCurrentAreaProperty raised from then
            // on sees the new values.
            _areaProperty = new GroundManager.GrassAreaProperty
            {
                areaLength = refGrassAreaLengthInput.text.ToFloat(),
                areaWidth = refGrassAreaWidthInput.text.ToFloat(),
                grassDensity = refGrassDensityInput.text.ToFloat(),
                grassSize = refGrassSizeInput.text.ToFloat(),
                grassHeight = refGrassHeightInput.text.ToFloat()
            };
            
            _groundManager.InitGround();
            CloseSelf();
        }

        public TMP_InputField refGrassAreaLengthInput => _refGrassAreaLengthInput;
        public TMP_InputField refGrassAreaWidthInput => _refGrassAreaWidthInput;
        public TMP_InputField refGrassDensityInput => _refGrassDensityInput;
        public TMP_InputField refGrassHeightInput => _refGrassHeightInput;
        public TMP_InputField refGrassSizeInput => _refGrassSizeInput;
        public UIButtonProxy refSetBtn => _refSetBtn;
    }
}
