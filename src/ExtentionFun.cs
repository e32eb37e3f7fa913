/*
 * Extension and static helpers used across the project. They cover hierarchy search and reset on
 * Transform, coloured and tagged logging, string formatting, position conversion through a tagged
 * UI camera, HDR colour decomposition, sizing from render bounds and checking whether a navigation
 * agent has arrived. The formatting helpers all share one static StringBuilder. Each call clears
 * it before writing and returns it as a new string, so a result stays valid after later calls.
 */
using System.Text;
using System;
using System.Collections.Generic;
using UnityEngine;
using StringLeakTest;

/// <summary>
/// 扩展的方法封装类
/// </summary>
public static class ExtentionFun
{

    #region 对象扩展方法


    /// <summary>
    /// Filled lazily by UICamera from the object tagged UICamera, and looked up again after that
    /// camera is destroyed, because Unity's == null treats destroyed objects as null.
    /// </summary>
    private static Camera _uiCamera;
    private static Vector3 _one;

    public static Camera UICamera
    {
        get
        {
            if (_uiCamera == null)
            {
                _uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
            }
            return _uiCamera;
        }
    }

    public static Vector3 One
    {
        get
        {
            if (_one.x==0)
            {
                _one = new Vector3(1,1,1);
            }
            return _one;
        }
    }

    //切换对象激活状态
    public static void SwitchActive(this GameObject obj)
    {
        obj.SetActive(!obj.activeSelf);
    }

    //查找自对象，不支持多级
    public static T Find<T>(this Transform trans, string transName)
    {
        // Transform.Find also accepts a slash-separated path; a missing child returns null, and
        // the GetComponent call then throws NullReferenceException.
        return trans.Find(transName).GetComponent<T>();
    }

    //查找父物体，支持多级
    public static Transform FindOfParent(this Transform trans, string parentName)
    {
        // Starts at the direct parent, so trans's own name never matches; reaching the root, or
        // having no parent, ends in the thrown exception rather than a null return.
        for (Transform temp = trans.parent; temp != null || trans.parent != null; temp = temp.parent)
        {
            if (temp.name == parentName)
            {
                return temp;
            }
            else
            {
                if (temp.parent == null)
                {
                    break;
                }
            }
        }
        throw new Exception("当前" + trans.name + "对象无" + parentName + "父物体");
    }

    //根据tag查找父物体，可用作查找一组类似物体的父物体
    public static Transform RootParent(this Transform transform, string tag)
    {
        Transform temp = transform;
        // Checks the object itself first, so a transform that carries the tag returns itself;
        // otherwise returns the nearest tagged ancestor, or null past the root.
        while (!temp.CompareTag(tag))
        {
            if (temp.parent != null)
            {
                temp = temp.parent;
            }
            else
            {
                return null;
            }
        }
        return temp;
    }

    //根据Component查找父物体，可用作查找一组类似物体的父物体
    public static T RootParent<T>(this Transform transform) where T : Component
    {
        Transform temp = transform;
        // The same walk by component: returns the nearest object, itself included, that has a T,
        // or null.
        while (temp.GetComponent<T>() == null)
        {
            if (temp.parent != null)
            {
                temp = temp.parent;
            }
            else
            {
                return default(T);
            }
        }
        return temp.GetComponent<T>();
    }

    //遍历所有的子物体上的特定组件，并将所有组件添加到一个指定的List中
    public static void GetAllComponents<T>(this Transform transform, List<T> list) where T : Component
    {
        // Depth-first in pre-order: a node's component is added before its children's, in sibling
        // order, and the list is appended to rather than cleared.
        T com = transform.GetComponent<T>();
        if (com != null)
        {
            list.Add(com);
        }
        //递归
        if (transform.childCount > 0)
        {
            foreach (Transform child in transform)
            {
                child.GetAllComponents(list);
            }
        }
    }

    //重置Transfrom初始状态
    public static void Reset(this Transform trans)
    {
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
    }

    //清除对象上所有子物体
    public static void ClearAllChild(this Transform trans)
    {
        // Destroy is deferred to the end of the frame, so childCount stays the same during the
        // loop and the loop reaches every child.
        for (int i = 0; i < trans.childCount; i++)
        {
            GameObject.Destroy(trans.GetChild(i).gameObject);
        }
    }


    //根据动画片段名获取动画长度
    public static float GetAnimatorClipLength(this Animator animator, string clipName)
    {
        // Returns 0 for a null animator or an unknown name; when several clips share the name, the
        // first one wins.
        float length = 0;
        if (animator == null)
        {
            return length;
        }
        var clips = animator.runtimeAnimatorController.animationClips;
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name == clipName)
            {
                length = clips[i].length;
                break;
            }
        }
        return length;
    }


    public static void Push(this GameObject obj)
    {
        MonoPool.Push(obj);
    }

    //MonoBehaviour扩展，给MonoBehaviour类添加一个扩展printC方法
    public static void printC(this MonoBehaviour mono, string content, Color color)
    {
        CLog(content, color);
    }
    public static void printC(this MonoBehaviour mono, string content)
    {
        CLog(content, Color.green);
    }
    #endregion


    #region 字符串转换扩展
    private static string TAG = "CLOG";
    /// <summary>
    /// Writes the text through Debug.Log, tagged with the given tag or TAG; the first overload colours it.
    /// </summary>
    public static void CLog(this string selfString, Color color, string tag = null)
    {
        Debug.Log("[" + (tag ?? TAG) + "] " + selfString.ColorFormat(color));
    }
    public static void CLog(this string selfString, string tag = null)
    {
        Debug.Log("[" + (tag ?? TAG) + "] " + selfString);
    }

    /// <summary>
    /// Same result as !string.IsNullOrEmpty; a string of only whitespace counts as not empty.
    /// </summary>
    public static bool IsNotNullOrEmpty(this string str)
    {
        if (str == null || str.Length == 0)
        {
            return false;
        }
        return true;
    }


    public static string FormatEx<A>(this string format, A arg1) where A : IConvertible
    {
        // The builder is cleared first so that text from earlier calls does not leak in; the
        // generic parameters avoid the object[] that string.Format takes.
        s_StringBuilder.Clear();
        return s_StringBuilder.ConcatFormat(format, arg1).ToString();
    }

    public static string FormatEx<A, B>(this string format, A arg1, B arg2) where A : IConvertible where B : IConvertible
    {
        s_StringBuilder.Clear();
        return s_StringBuilder.ConcatFormat(format, arg1, arg2).ToString();
    }
    public static string FormatEx<A, B, C>(this string format, A arg1, B arg2, C arg3) where A : IConvertible where B : IConvertible where C : IConvertible
    {
        s_StringBuilder.Clear();
        return s_StringBuilder.ConcatFormat(format, arg1, arg2, arg3).ToString();
    }
    public static string FormatEx<A, B, C, D>(this string format, A arg1, B arg2, C arg3, D arg4) where A : IConvertible where B : IConvertible where C : IConvertible where D : IConvertible
    {
        s_StringBuilder.Clear();
        return s_StringBuilder.ConcatFormat(format, arg1, arg2, arg3, arg4).ToString();
    }



    /// <summary>
    /// Two uppercase hex digits per channel, alpha included, so opaque red becomes FF0000FF.
    /// </summary>
    static string colorToHexFormat = "{0:X2}{1:X2}{2:X2}{3:X2}";
    static string stringColorFormat = "<color=#{0}>{1}</color>";
    /// <summary>
    /// The shared builder starts at 50 characters and grows for longer formatted output.
    /// </summary>
    static StringBuilder s_StringBuilder = new StringBuilder(50);

    public static string ColorFormat(this string content, Color color)
    {
        // The hex is computed first because ColorToHex also clears and reuses the shared builder;
        // "hi" in red becomes <color=#FF0000FF>hi</color>.
        string colorHex = ColorToHex(color);
        s_StringBuilder.Clear();
        return s_StringBuilder.ConcatFormat(stringColorFormat, colorHex, content).ToString();
    }

    public static string IconFormat(this string content, IconIndex iconName)
    {
        // content needs a {0} placeholder, which becomes a TextMeshPro sprite tag, so value 1
        // gives <sprite index=1>; other unescaped braces make string.Format throw FormatException.
        return string.Format(content, "<sprite index=" + (int)iconName + ">");
    }


    public static string IconFormat(this string content, int iconIndex)
    {
        return string.Format(content, "<sprite index=" + iconIndex + ">");
    }

    static string ColorToHex(Color color)
    {
        int r = Mathf.RoundToInt(color.r * 255);
        int g = Mathf.RoundToInt(color.g * 255);
        int b = Mathf.RoundToInt(color.b * 255);
        int a = Mathf.RoundToInt(color.a * 255);
        s_StringBuilder.Clear();
        return s_StringBuilder.ConcatFormat(colorToHexFormat, r, g, b, a).ToString();
    }

    //默认字符串都是正确的格式
    public static int ToInt(this string str)
    {
        // Throws FormatException on text that is not a number and OverflowException outside the
        // int range, whereas ToFloat falls back to 0.
        return int.Parse(str);
    }

    public static float ToFloat(this string str)
    {
        float temp = 0;
        // Null or unparseable text returns 0; TryParse follows the current culture's decimal
        // separator.
        if (float.TryParse(str, out temp))
        {
            return temp;
        }
        return 0;
    }


    #endregion

    #region Vector3扩展
    public static Vector3 GetUI2WorldPosition(this Vector3 UIPos, Camera targetCamera)
    {
        // Treats UIPos as a world position seen by the UI camera, projects it to pixels, then
        // unprojects it at depth -100 along targetCamera's view axis.
        UIPos = UICamera.WorldToScreenPoint(UIPos);
        UIPos.z = -100;
        return targetCamera.ScreenToWorldPoint(UIPos);
    }

    // UI位置转换到UI相机坐标系
    public static Vector3 GetUI2WorldPositionToUICamera(this Vector3 objPos)
    {
        objPos = Camera.main.WorldToScreenPoint(objPos);
        objPos.z = 10; //为了框体不被挡可以把scene摄像机的移动到10或者mainCamera到-10 一样的
        return UICamera.ScreenToWorldPoint(objPos);
    }
    #endregion


    /// <summary>
    /// 总共 total ，每页  onceCount 返回 页数
    /// </summary>
    public static int PageCount(int total, int onceCount)
    {
        // Rounds up: 25 items at 10 per page give 3 pages and 20 give 2; onceCount 0 throws
        // DivideByZeroException.
        int count = total / onceCount;
        if (total % onceCount != 0)
            return count + 1;
        return count;
    }


    /// <summary>
    /// The level that the brightest channel is scaled to and the cap on every scaled channel.
    /// </summary>
    const byte k_MaxByteForOverexposedColor = 191;

    //将纯白(1)跳过转换的类型
    public static void DecomposeHdrColor(Color linearColorHdr, out Color32 baseLinearColor, out float exposure)
    {
        //Color 包含浮点, 三通道, 范围 0.0-1.0 ,100%纯色时值 1, 占用内存 large
        //Color32 包含字节, 三通道, 范围 0 - 255, 100%时 255, 占用内存 medium
        baseLinearColor = linearColorHdr;//将Color类型转换为Color32类型

        // This is a naive decomposition of color that prioritizes luminance precision and in some cases
        // saturation. It attempts to clamp the (linear space) color luminance to the [0,191] interval,
        // and the largest color channel to the [0,255] interval towards achieving this.
        //取出通道最大值component
        float intensity = linearColorHdr.maxColorComponent;
        //如果是（0<component<=1/255）的时候，1/255 = 0.0039
        //如果是（0<component）的时候,如果是（component<=1）
        //this：表示 x>0&&x<=1
        if (intensity == 0.0f || (intensity <= 1.0f && intensity >= 1.0f / 255.0f))
        {
            //如果component是0，或者是(intensity<=1.0f && intensity >= 1.0f / 255.0f)
            exposure = 0.0f;
            //从第一个指数到第二个指数四舍五入返回一个整数值。返回MidpointRouding.ToEven 四舍五入
            baseLinearColor.r = (byte)Mathf.RoundToInt(linearColorHdr.r * 255.0f);
            baseLinearColor.g = (byte)Mathf.RoundToInt(linearColorHdr.g * 255.0f);
            baseLinearColor.b = (byte)Mathf.RoundToInt(linearColorHdr.b * 255.0f);
            // LDR input stops here with exposure 0, for example (1, 0.5, 0) becomes (255, 128, 0).
            return;
        }

        // Instead of normalizing by the maximum component value, we normalize by the maximum allowed value.
        // This allows colors that are already in LDR to be represented exactly.
        float exposureScale = k_MaxByteForOverexposedColor / intensity;

        // EV, or exposure value, is a base-2 logarithm that determines the amount of brightening
        // required to return from the normalized space to the original HDR intensity value.
        //公式： log（x）2
        exposure = Mathf.Log(255f / exposureScale) / Mathf.Log(2.0f);

        //按比例缩放各通道，并限制在191以内
        baseLinearColor.r = System.Math.Min(k_MaxByteForOverexposedColor, (byte)Mathf.CeilToInt(exposureScale * linearColorHdr.r));
        // For intensity 2, exposureScale is 95.5 and exposure is log2(255 / 95.5) ≈ 1.417, so a
        // channel of 2 maps to 191 and a channel of 1 to ceil(95.5) = 96.
        baseLinearColor.g = System.Math.Min(k_MaxByteForOverexposedColor, (byte)Mathf.CeilToInt(exposureScale * linearColorHdr.g));
        baseLinearColor.b = System.Math.Min(k_MaxByteForOverexposedColor, (byte)Mathf.CeilToInt(exposureScale * linearColorHdr.b));
    }

    /// <summary>
    /// Returns a uniform scale equal to the largest x or z bounds extent among the renderers, never
    /// below 1, and sets y to the highest bounds top, or negative infinity when no renderer is
    /// found or go is null. Mesh renderers are examined only when there are no skinned ones.
    /// </summary>
    public static Vector3 GetScaleFromRender(GameObject go, out float y)
    {
        float max = 1f;
        y = float.NegativeInfinity;
        if (go != null)
        {
            SkinnedMeshRenderer[] skinnedMeshRenderer = go.GetComponentsInChildren<SkinnedMeshRenderer>();
            if (skinnedMeshRenderer != null && skinnedMeshRenderer.Length > 0)
            {
                foreach (SkinnedMeshRenderer skin in skinnedMeshRenderer)
                {
                    float x = skin.bounds.max.x - skin.bounds.min.x;
                    float z = skin.bounds.max.z - skin.bounds.min.z;
                    y = y > skin.bounds.max.y ? y : skin.bounds.max.y;
                    if (z > x)
                    {
                        max = max > z ? max : z;
                    }
                    else
                    {
                        max = max > x ? max : x;
                    }
                }
            }
            else
            {
                MeshRenderer[] meshRenderer = go.GetComponentsInChildren<MeshRenderer>();
                if (meshRenderer != null && meshRenderer.Length > 0)
                {
                    foreach (MeshRenderer mesh in meshRenderer)
                    {
                        float x = mesh.bounds.max.x - mesh.bounds.min.x;
                        float z = mesh.bounds.max.z - mesh.bounds.min.z;
                        y = y > mesh.bounds.max.y ? y : mesh.bounds.max.y;
                        if (z > x)
                        {
                            max = max > z ? max : z;
                        }
                        else
                        {
                            max = max > x ? max : x;
                        }
                    }
                }
            }
        }
       
        return new Vector3(max, max, max);
    }


    public static bool IsArriveDestination(this UnityEngine.AI.NavMeshAgent agent)
    {
        // A disabled agent does not count as arrived; otherwise arrival needs a finished path
        // calculation, remaining distance within stoppingDistance, and either no path left or zero
        // velocity.
        if (!agent.enabled)
        {
            return false;
        }
        if (!agent.pathPending)
        {
            if (agent.remainingDistance <= agent.stoppingDistance)
            {
                if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
                {
                    return true;
                }
            }
        }
        return false;
    }


    public static Vector3 Sub(this Vector3 self, Vector3 target)
    {
        // self is a copy because Vector3 is a struct, so the caller's vector is unchanged and the
        // result equals self - target.
        self.x -= target.x;
        self.y -= target.y;
        self.z -= target.z;
        return self;
    }

    /// <summary>
    /// IconFormat writes each value as the number in a &lt;sprite index=N&gt; tag.
    /// </summary>
    public enum IconIndex
    {
        幸福 = 0,
        金币 = 1,
        秒表 = 2,
        订单 = 3,
        呆笑 = 4,
        高兴 = 5,
        笑哭 = 6,
        假笑 = 7,
        高兴2 = 8,
        尬笑 = 9,
        难受 = 10,
        调皮 = 11,
        金币2 = 12,
        苦笑 = 13,
        笑脸 = 14,
        难过 = 15,
    }
}
