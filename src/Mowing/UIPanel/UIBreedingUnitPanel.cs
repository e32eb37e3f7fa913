/*
 * Holds a breeding unit panel's buy button and its amount and name labels, and remembers the
 * animal type it was set up with. InitView only stores that type and does not write to any label.
 */
using DORLABEX.UI;
using DORLABEX.View;
using Mowing.DataTemplate;
using TMPro;
using UnityEngine;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]
    public class UIBreedingUnitPanel : ViewScriptBase
    {
        /// <summary>
        /// Set only by InitView; until that is called it holds the enum's default value.
        /// </summary>
        private AnimalType _currentAnimalType;
        private const string TAG = "UIBreedingUnitPanel";

        [SerializeField] protected UIButtonProxy _refBuyBtn;
        [SerializeField] protected TextMeshProUGUI _refCurrentAmountTxt;
        [SerializeField] protected TextMeshProUGUI _refUnitNameTxt;

        public void InitView(AnimalType animalType)
        {
            _currentAnimalType = animalType;
        }

        public UIButtonProxy refBuyBtn => _refBuyBtn;
        public TextMeshProUGUI refCurrentAmountTxt => _refCurrentAmountTxt;
        public TextMeshProUGUI refUnitNameTxt => _refUnitNameTxt;
    }
}
