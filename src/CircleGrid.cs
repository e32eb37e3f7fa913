/*
 * Builds and tracks a ring of empty child objects on the local XZ plane, and draws them as red
 * spheres while the object is selected. DrawCircle appends new children to the shared point list,
 * and ClearAll destroys every listed object and empties the list. PointList refills the list from
 * the hierarchy whenever it is empty, so the gizmos still find the points after the list has been
 * lost.
 */
using System.Collections.Generic;
using UnityEngine;

public class CircleGrid : MonoBehaviour
{
    private List<Transform> _pointList = new List<Transform>();

    public List<Transform> PointList
    {
        get
        {
            // Lazily fills the list from the hierarchy when empty; GetAllComponents also adds this
            // object's own Transform, which is taken out again so the list holds the points only.
            if (_pointList.Count==0)
            {
                transform.GetAllComponents<Transform>(_pointList);
                _pointList.Remove(transform);
            }
            return _pointList;
        }
    }

    public void DrawCircle(float m_Theta = 0.1f,float m_Radius=1f)
    {
        int m_Number = 0;
        // theta is in radians and steps by m_Theta until it reaches 2π, so m_Theta must be above
        // zero for the loop to end; the default 0.1 gives about 63 points, from 0 to 6.2.
        for (float theta = 0; theta < 360 * Mathf.Deg2Rad; theta = theta + m_Theta)
        {
            m_Number++;
            float x = m_Radius * Mathf.Cos(theta);
            float y = m_Radius * Mathf.Sin(theta);
            Vector3 point = new Vector3(x, 0, y);
            GameObject createObj = new GameObject("fxPoint" + m_Number);
            createObj.transform.SetParent(transform);
            createObj.transform.localPosition = point;
            _pointList.Add(createObj.transform);
        }
    }

    public void ClearAll()
    {
        for (int i = 0; i < _pointList.Count; i++)
        {
            DestroyImmediate(_pointList[i].gameObject);
        }
        _pointList.Clear();
    }


    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        for (int i = 0; i < PointList.Count; i++)
        {
            Gizmos.DrawSphere(PointList[i].position, 0.1f);
        }

    }

}
