/*
 * Static helpers that convert positions between world, screen and UI spaces, set a layer across a
 * hierarchy, draw distinct random integers, format seconds as clock text, shuffle lists and parse
 * hex colours. The world-to-UI overloads share one pattern. A scene camera projects the world
 * position to screen pixels, and those pixels are then mapped through a UI camera into a
 * RectTransform's local space, relative to its pivot.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class DLUtils
{

    //将3d物体的位置转化为UGUI位置（转化到RectTransform）
    public static Vector2 ConvertWorldPosToUICameraPos(Transform transform, Canvas canvas)
    {
        // Uses Camera.main for the projection and the canvas's own worldCamera for the mapping
        // into the canvas rect.
        Vector2 viewPos = RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position);
        Vector2 pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.GetComponent<RectTransform>(), viewPos, canvas.worldCamera, out pos);
        return pos;
    }

    /// <summary>
    /// The same mapping with both cameras and the target rect passed in, so it does not depend on
    /// Camera.main.
    /// </summary>
    public static Vector2 ConvertWorldPosToUICameraPos(Transform transform, Camera mainCamera, Camera uiCamera, RectTransform uiParent)
    {
        Vector2 viewPos = RectTransformUtility.WorldToScreenPoint(mainCamera, transform.position);
        Vector2 pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(uiParent, viewPos, uiCamera, out pos);
        return pos;
    }

    /// <summary>
    /// Projects with Camera.main but maps through the supplied UI camera into uiParent.
    /// </summary>
    public static Vector2 ConvertWorldPosToUICameraPos(Transform transform, Camera uiCamera, RectTransform uiParent)
    {
        Vector2 viewPos = RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position);
        Vector2 pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(uiParent, viewPos, uiCamera, out pos);
        return pos;
    }




    /// <summary>
    /// Lets the caller choose the projecting camera, while the canvas supplies the rect and the UI
    /// camera.
    /// </summary>
    public static Vector2 ConvertWorldPosToUICameraPos(Camera cam,Transform transform, Canvas uiCanvas)
    {
        Vector2 viewPos = RectTransformUtility.WorldToScreenPoint(cam, transform.position);
        Vector2 pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(uiCanvas.GetComponent<RectTransform>(), viewPos, uiCanvas.worldCamera, out pos);
        return pos;
    }


    //屏幕坐标转为UGUI坐标(这个没用过)
    public static Vector3 ScreenToUGUIPoint(Canvas canvas, Vector3 ScreenPos)
    {
        Vector3 uguiPos = new Vector3();
        // Returns Vector3.zero when the screen point misses the canvas plane, so a miss cannot be
        // told apart from a hit at the world origin.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(
            (canvas.transform as RectTransform), ScreenPos, canvas.worldCamera, out uguiPos))
        {
            return uguiPos;
        }
        else
        {
            return Vector3.zero;
        }
    }

    public static Vector3 UIScreenToWorldPoint(Canvas canvas, Vector3 uiPostion, Camera camera)
    {
        // Turns a position in the canvas camera's world space into pixels, then unprojects it at
        // depth 1 from the given camera, giving a world point one unit in front of that camera.
        uiPostion = canvas.worldCamera.WorldToScreenPoint(uiPostion);
        uiPostion.z = 1;
        uiPostion = camera.ScreenToWorldPoint(uiPostion);
        return uiPostion;
    }

    public static void ChangeLayer(Transform target, string layerName)
    {
        int changeLayer = LayerMask.NameToLayer(layerName);
        ChangeLayer(target, changeLayer);
    }

    public static void ChangeLayer(Transform target,int layer)
    {
        // Includes target itself; inactive descendants are skipped because includeInactive
        // defaults to false.
        Transform[] transfroms = target.GetComponentsInChildren<Transform>();
        foreach (Transform trans in transfroms)
        {
            trans.gameObject.layer=layer;
        }
    }

    public static int[] GetRandomIntArr(int num, int minValue, int maxValue)
    {
        // If the range from minValue to maxValue holds fewer than num values, maxValue is raised
        // just enough: num 5 with range 1..3 raises maxValue to 5.
        if ((maxValue + 1 - minValue - num) < 0)
        {
            maxValue += num - (maxValue + 1 - minValue); ;
        }
        System.Random rda = new System.Random((int)DateTime.Now.Ticks);
        int[] arr = new int[num];
        int temp = 0;
        System.Text.StringBuilder str = new System.Text.StringBuilder(num * maxValue.ToString().Trim().Length);
        for (int i = 0; i <= num - 1; i++)
        {
            temp = rda.Next(minValue, maxValue);
            // Uniqueness is checked by searching the builder for the value wrapped in # marks, so
            // 1 never matches inside #11#; a repeated value is drawn again.
            while (str.ToString().Contains("#" + temp.ToString().Trim() + "#"))
            {
                temp = rda.Next(minValue, maxValue + 1);
            }
            arr[i] = temp;
            str.Append("#" + temp.ToString().Trim() + "#");
        }
        return arr;
    }

    
    /// <summary>
    /// Hours do not wrap at 24: 90061 seconds gives 25:01:01.
    /// </summary>
    public static string FormatTimeHH_MM_SS(int totalSeconds)
    {
        var secondCount = totalSeconds;
        var minitues = secondCount / 60;
        var m = minitues >= 60 ? minitues % 60 : minitues;

        var hour = minitues / 60;
        var h = hour < 10 ? "0" + hour.ToString() : hour.ToString();

        var min = m < 10 ? "0" + m.ToString() : m.ToString();

        var sec = secondCount - minitues * 60;
        var s = sec < 10 ? "0" + sec.ToString() : sec.ToString();

        return string.Format("{0}:{1}:{2}", h, min, s);
    }

    /// <summary>
    /// Minutes keep counting past 59: 3725 seconds gives 62:05.
    /// </summary>
    public static string FormatTime_MM_SS(int totalSeconds)
    {
        var minitues = (totalSeconds / 60);
        var m = minitues < 10 ? "0" + minitues.ToString() : minitues.ToString();

        var s0 = (totalSeconds % 60);
        var s = s0 < 10 ? "0" + s0.ToString() : s0.ToString();

        return string.Format("{0}:{1}", m, s);
    }

    public static void shuffle<T>(ref List<T> list)
    {
        // Replaces the caller's reference with a new list and leaves the old list object in its
        // original order; an empty list throws at list[0].
        System.Random ran = new System.Random(Guid.NewGuid().GetHashCode());
        List<T> shuffled = new List<T>();
        foreach (var item in list)
        {
            shuffled.Insert(ran.Next(0, shuffled.Count), item);
        }
        shuffled.Remove(list[0]);
        shuffled.Insert(ran.Next(0, shuffled.Count), list[0]);
        list = shuffled;
    }

    public static Color HexToColor(string hex)
    {
        // Reads the first six characters as RRGGBB with no leading '#', and alpha stays 1;
        // "FF8000" gives (1, 0.502, 0).
        byte br = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte bg = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte bb = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        float r = br / 255f;
        float g = bg / 255f;
        float b = bb / 255f;
        return new Color(r, g, b);
    }
}
