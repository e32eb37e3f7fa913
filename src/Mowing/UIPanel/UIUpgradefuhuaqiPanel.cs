/*
 * Panel whose title sentence names the animal type it is opened for; callers pass that type to
 * InitView.
 */
using DORLABEX.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UIUpgradefuhuaqiPanel : ViewScriptBase
    {
        const string TAG = "UIUpgradefuhuaqiPanel";
        [SerializeField] protected TextMeshProUGUI _refT_TitleDesc;
        public TextMeshProUGUI refT_TitleDesc { get { return _refT_TitleDesc;} }

        AnimalType _currentAnimalType;
        public void InitView(AnimalType animalType)
        {
            _currentAnimalType = animalType;
            // The enum value's ToString name is inserted unchanged into a fixed Chinese sentence,
            // so renaming an AnimalType member changes the shown text.
            refT_TitleDesc.text = "提高孵化器的等级能使每次孵化的小" + _currentAnimalType.ToString() + "数量增加";
        }
    }
}
