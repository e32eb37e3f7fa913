/*
 * Opens the app's system settings page when the button is clicked, adding the listener on enable
 * and removing it on disable so repeated enabling does not stack listeners.
 */
using DORLABEX.Util;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PersonInfoItem : MonoBehaviour
{
    public TextMeshProUGUI lable_Title;
    public TextMeshProUGUI lable_Info;
    public Button btn_Set;
    private void OnEnable()
    {
        btn_Set.onClick.AddListener(OnClick);
    }
    private void OnDisable()
    {
        btn_Set.onClick.RemoveListener(OnClick);
    }
    private void OnClick()
    {
        //原生调用  打开系统设置
        NativeUtility.OpenAppSettings();
    }
}
