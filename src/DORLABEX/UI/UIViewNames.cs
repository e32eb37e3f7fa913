/*
 * Lists the view names the UI can open by string. Each constant uses nameof, so its value is
 * exactly its own identifier; that string is what UIDirector joins to "DLGUI/" to load a prefab
 * and compares, ordinally, against GameObject names to find an open view. ViewNames gathers every
 * constant in one array for code that needs to walk them all.
 */
namespace DORLABEX.UI
{
    /// <summary>
    /// 视图名称定义，以界面为单位
    /// </summary>
    public static class UIViewNames
    {
        /// <summary>
        /// Renaming a constant changes its string too, so the prefab under DLGUI and the view's
        /// GameObject name must be renamed with it or lookups fail.
        /// </summary>
        public const string UI_AdvertisingSetPanel = nameof(UI_AdvertisingSetPanel);
        public const string UI_CloseAccountPanel = nameof(UI_CloseAccountPanel);
        public const string UI_MessageCollectPanel = nameof(UI_MessageCollectPanel);
        public const string UI_MessageDowloadPanel = nameof(UI_MessageDowloadPanel);
        public const string UI_MessageInquirePanel = nameof(UI_MessageInquirePanel);
        public const string UI_MessageSetPanel = nameof(UI_MessageSetPanel);
        public const string UI_PersonalMessagePanel = nameof(UI_PersonalMessagePanel);
        public const string UI_PrivacySetPanel = nameof(UI_PrivacySetPanel);
        public const string UI_RealNamePanel = nameof(UI_RealNamePanel);
        public const string UI_SDKPanel = nameof(UI_SDKPanel);
        public const string UI_SetPanel = nameof(UI_SetPanel);
        public const string UI_ShouQuanInfoPanel = nameof(UI_ShouQuanInfoPanel);
        public const string UI_ShouQuanPanel = nameof(UI_ShouQuanPanel);
        public const string UI_TiaoKuan_jianPanel = nameof(UI_TiaoKuan_jianPanel);
        public const string UI_TiaoKuan_quanPanel = nameof(UI_TiaoKuan_quanPanel);
        public const string UI_ZhuXiaoDYPanel = nameof(UI_ZhuXiaoDYPanel);
        /// <summary>
        /// Names from here on have no underscore after the UI prefix; the generic OpenView uses the
        /// class name, so it must equal the constant.
        /// </summary>
        public const string UIBreedingUnitPanel = nameof(UIBreedingUnitPanel);
        public const string UIDebugPanel = nameof(UIDebugPanel);
        public const string UIFarmHousePanel = nameof(UIFarmHousePanel);
        public const string UIFloatingPanel = nameof(UIFloatingPanel);
        public const string UIGrassAreaSettingPanel = nameof(UIGrassAreaSettingPanel);
        public const string UIMainPanel = nameof(UIMainPanel);
        public const string UIMainPanelV2 = nameof(UIMainPanelV2);
        /// <summary>
        /// UISetPanel and UI_SetPanel are distinct strings under ordinal comparison and refer to
        /// separate views.
        /// </summary>
        public const string UISetPanel = nameof(UISetPanel);
        public const string UISettlePanel = nameof(UISettlePanel);
        public const string UITestView = nameof(UITestView);
        public const string UITiaoKuan_quan = nameof(UITiaoKuan_quan);
        public const string UIUpgradefuhuaqiPanel = nameof(UIUpgradefuhuaqiPanel);

        /// <summary>
        /// Holds all 28 constants above, each once and in declaration order; a new constant is not
        /// included unless added here too.
        /// </summary>
        public static readonly string[] ViewNames =
        {
            UI_AdvertisingSetPanel,
            UI_CloseAccountPanel,
            UI_MessageCollectPanel,
            UI_MessageDowloadPanel,
            UI_MessageInquirePanel,
            UI_MessageSetPanel,
            UI_PersonalMessagePanel,
            UI_PrivacySetPanel,
            UI_RealNamePanel,
            UI_SDKPanel,
            UI_SetPanel,
            UI_ShouQuanInfoPanel,
            UI_ShouQuanPanel,
            UI_TiaoKuan_jianPanel,
            UI_TiaoKuan_quanPanel,
            UI_ZhuXiaoDYPanel,
            UIBreedingUnitPanel,
            UIDebugPanel,
            UIFarmHousePanel,
            UIFloatingPanel,
            UIGrassAreaSettingPanel,
            UIMainPanel,
            UIMainPanelV2,
            UISetPanel,
            UISettlePanel,
            UITestView,
            UITiaoKuan_quan,
            UIUpgradefuhuaqiPanel
        };
    }
}
