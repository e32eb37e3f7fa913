/*
 * Rebuilds a ring of child points on an ellipse in the world XY plane through the object's
 * position, with R as the x semi-axis and r as the y semi-axis. Each rebuild destroys the previous
 * points first, so repeated calls replace the ring instead of adding to it. The points are shown
 * as red gizmo spheres while the object is selected.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawEllipse : MonoBehaviour
{
    public float r = 3;
    public float R = 5;
    public float density = 30;
    private List<GameObject> _point = new List<GameObject>();

    float angle;
    void Draw()
    {
        for (int i = 0; i < _point.Count; i++)
        {
            DestroyImmediate(_point[i]);
        }
        _point.Clear();
        angle = 0;


        var origin = transform.position;
        // density is the angular step in degrees: 30 gives 12 points, while 50 floors to 7 points
        // covering 0 to 300 and leaves a wider gap before 360.
        var pointCount = Mathf.FloorToInt(360 / density);
        GameObject temp = null;
        for (int i = 0; i < pointCount; i++)
        {
            //没给物体实例化一个点
            if (createObj != null)
            {
                temp = Instantiate(createObj);
                temp.name = createObj.name + i.ToString();
            }
            else
            {
                temp = new GameObject("point" + i.ToString());
            }

            //通过椭圆公式得到坐标
            float radian = angle / 180 * Mathf.PI;
            var x = origin.x + R * Mathf.Cos(radian);
            var y = origin.y + r * Mathf.Sin(radian);

            //把生成的点放在当前物体的子物体中，并将点摆放到对应的位置
            temp.transform.SetParent(transform);
            temp.transform.position = new Vector3(x, y, origin.z);
            //让点朝向圆心
            temp.transform.LookAt(origin);

            _point.Add(temp);

            angle += density;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        for (int i = 0; i < _point.Count; i++)
        {
            Gizmos.DrawSphere(_point[i].transform.position,0.1f);
        }
    }

    public GameObject createObj;
}
