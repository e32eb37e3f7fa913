/*
 * Samples a cubic Bézier curve through four transforms by repeated linear interpolation and draws
 * the samples as gizmos. It also runs in edit mode. While drawBegin is set, it resamples only when
 * one of the four control positions has moved since the last sampling, and it caches those
 * positions for that check. The intermediate segment samples are kept in public lists beside the
 * final curve points.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteAlways]
public class DrawBezier : MonoBehaviour
{
    public Transform transA;
    public Transform transB;
    public Transform transC;
    public Transform transD;
    /// <summary>
    /// Number of intervals, which must be above zero; pointCount + 1 samples are taken, both
    /// endpoints included.
    /// </summary>
    public int pointCount = 5;
    public bool drawBegin;
    //每两个顶点的插值点
    public List<Vector3> abPointList = new List<Vector3>();
    public List<Vector3> bcPointList = new List<Vector3>();
    public List<Vector3> cdPointList = new List<Vector3>();
    //贝塞尔生成的所有顶点
    public List<Vector3> bezierPointList = new List<Vector3>();
 

    Vector3 abLerp;
    Vector3 bcLerp;
    Vector3 cdLerp;

    Vector3 abcBezierLerp;
    Vector3 bcdBezierLerp;
    Vector3 finalBezierLerp;

    private Vector3 _transALastPos;
    private Vector3 _transBLastPos;
    private Vector3 _transCLastPos;
    private Vector3 _transDLastPos;

    void Update()
    {

        if (drawBegin == false)
        {
            return;
        }
        // Unity's Vector3 comparison is approximate, so moves below about 1e-5 do not trigger a
        // refresh; on the first frame the zero-initialised cache usually differs and forces a
        // build.
        if (transA.position != _transALastPos
            || transB.position != _transBLastPos
            || transC.position != _transCLastPos
            || transD.position != _transDLastPos)
        {
            RefreshBezier();
        }
    }


    private void RefreshBezier()
    {
        "刷新曲线".CLog();
         // The positions are cached before sampling, so the next Update refreshes only after a
         // further move.
         _transALastPos = transA.position;
         _transBLastPos = transB.position;
         _transCLastPos = transC.position;
         _transDLastPos = transD.position;
     
        abPointList.Clear();
        bcPointList.Clear();
        cdPointList.Clear();
        bezierPointList.Clear();
        //插值范围为0到1，根据采样数量计算出每段的插值增量
        float pointLerp = 1.0f / pointCount;
        //根据两头不参与贝塞尔插值的特点，至少需要求出3个插值
        for (int i = 0; i <= pointCount; i++)
        {
            // With pointCount 4 and i = 2 (t = 0.5), the edge midpoints are blended twice more,
            // landing on 0.125A + 0.375B + 0.375C + 0.125D.
            abLerp = Vector3.Lerp(transA.position, transB.position, pointLerp * i);
            bcLerp = Vector3.Lerp(transB.position, transC.position, pointLerp * i);
            cdLerp = Vector3.Lerp(transC.position, transD.position, pointLerp * i);

            abcBezierLerp = Vector3.Lerp(abLerp, bcLerp, pointLerp * i);
            bcdBezierLerp = Vector3.Lerp(bcLerp, cdLerp, pointLerp * i);

            finalBezierLerp = Vector3.Lerp(abcBezierLerp, bcdBezierLerp, pointLerp * i);

            abPointList.Add(abLerp);
            bcPointList.Add(bcLerp);
            cdPointList.Add(cdLerp);

            bezierPointList.Add(finalBezierLerp);
        }
    }

    private void OnDrawGizmos()
    {
        if (drawBegin == false)
        {
            return;
        }
        Gizmos.color = Color.red;

        for (int i = 0; i < bezierPointList.Count; i++)
        {
            Gizmos.DrawSphere(bezierPointList[i], 0.05f);
        }

        Gizmos.color = Color.green;

        Gizmos.DrawSphere(transA.position, 0.1f);
        Gizmos.DrawSphere(transB.position, 0.1f);
        Gizmos.DrawSphere(transC.position, 0.1f);

        Gizmos.DrawLine(transA.position, transB.position);
        Gizmos.DrawLine(transB.position, transC.position);
        Gizmos.DrawLine(transC.position, transD.position);
    }


}
