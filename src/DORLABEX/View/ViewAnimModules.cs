using UnityEngine;

namespace DORLABEX.View
{
    // 视图关闭动画
    public class ViewAnimationClose : ViewAnimationBase
    {
    }

    // 视图开启动画
    public class ViewAnimationOpen : ViewAnimationBase
    {
    }
}
