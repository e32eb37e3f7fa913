/*
 * Setting Radius rescales the object's x and z to that value and keeps y, so radius 3 gives scale
 * (3, y, 3).
 */
using UnityEngine;

public class RadiusCtrl : MonoBehaviour
{
    private float _radius;
    public float Radius
    {
        get
        {
            return _radius;
        }
        set 
        {
            _radius = value;
            Refresh();
        }
    }

    private void Refresh()
    {
        transform.localScale = new Vector3(_radius, transform.localScale.y, _radius);
    }
}
