/*
 * Holds a circle in the XZ plane and tests overlap by comparing the squared distance between
 * centres with the squared sum of radii, so no square root is needed; y is ignored.
 */
using UnityEngine;

[System.Serializable]
public class CircleTest
{
    [Header("中心点")]public Vector3 center;
    [Header("半径")]public float radius;

    private float deltax;
    private float deltaz;
    private float deltaRadius;

    public void UpdatCircle(Vector3 center,float radius=1f)
    {
        this.center = center;
        this.radius = radius;
    }

    public bool intersects(CircleTest circle)
    {
        deltax = center.x - circle.center.x;
        deltaz = center.z - circle.center.z;
        deltaRadius = circle.radius + this.radius;
        // Touching counts as intersecting: centres (0,0,0) and (3,0,4) with radii 1 and 4 give 25
        // <= 25, which is true.
        return deltax*deltax + deltaz*deltaz <= deltaRadius*deltaRadius;
    }

    public void DrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawSphere(center, radius);
    }
}
