using DORLABEX.Ease;
using UnityEngine;

namespace DORLABEX.Movement
{
    /// <summary>
    /// A move along a line from startPoint to endPoint over moveTime, eased by easeParam.
    /// </summary>
    public class LinearMoveParam
    {
        public Vector3 startPoint;
        public Vector3 endPoint;
        public float moveTime = 1f;
        public float progress;
        public EaseParam easeParam;
    }

    /// <summary>
    /// A move along the cubic Bezier curve point0..point3 over moveTime.
    /// </summary>
    public class CubicBezierMoveParam
    {
        public Vector3 point0;
        public Vector3 point1;
        public Vector3 point2;
        public Vector3 point3;
        public float moveTime = 1f;
        public float progress;
    }

    public static class Movements
    {
        /// <summary>
        /// Advances progress by step (up to moveTime) and returns the eased point on the line.
        /// </summary>
        public static Vector3 Move(float step, LinearMoveParam param)
        {
            param.progress = Mathf.Min(param.progress + step, param.moveTime);
            var t = EaseFunctions.Evaluate(param.easeParam, param.progress, param.moveTime);
            return param.startPoint + (param.endPoint - param.startPoint) * t;
        }

        /// <summary>
        /// Advances progress by step (up to moveTime) and returns the point on the curve.
        /// </summary>
        public static Vector3 Move(float step, CubicBezierMoveParam param)
        {
            param.progress = Mathf.Min(param.progress + step, param.moveTime);
            var t = param.moveTime > 0f ? param.progress / param.moveTime : 1f;
            var u = 1f - t;
            return param.point0 * (u * u * u) + param.point1 * (3f * u * u * t)
                + param.point2 * (3f * u * t * t) + param.point3 * (t * t * t);
        }
    }
}
