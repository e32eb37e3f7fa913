using UnityEngine;

/// <summary>
/// Shows or hides the alert object directly, with no animation.
/// </summary>
public class AgeTip : MonoBehaviour
{
    public GameObject alert;//!< 弹出提示

    /// <summary>
    /// 显示提示框
    /// </summary>
    public void ShowAlert()
    {
        alert.SetActive(true);
    }
    /// <summary>
    /// 隐藏提示框
    /// </summary>
    public void HideAlert()
    {
        alert.SetActive(false);
    }
}
