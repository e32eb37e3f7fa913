/*
 * Steers a pair of wheel transforms: SetWheelAngle turns both to face a world direction, and a
 * private helper limits one wheel's local yaw to between -30 and 30 degrees.
 */
using UnityEngine;

public class EasyWheelController : MonoBehaviour
{
    public Transform m_leftWheel;
    public Transform m_rightWheel;
    [SerializeField] Vector3 _originAngle;

    [SerializeField] Vector3 _maxAngle;
    public Vector3 CurrentAngle { set; get; }
    public Vector3 CurrentLocalAngle { set; get; }
    Vector3 _tempAngle;

    public void SetWheelAngle(Vector3 direction)
    {
        CurrentAngle = Quaternion.LookRotation(direction).eulerAngles;
        // World angles are set, so both wheels face along direction whatever their parents'
        // rotation.
        m_leftWheel.eulerAngles = CurrentAngle;
        m_rightWheel.eulerAngles = CurrentAngle;
    }

    void ClampWheelAngle(Transform wheel)
    {
        _tempAngle = wheel.localEulerAngles;
        // Euler angles come as 0-360; a left turn such as 350 is -10 before clamping.
        _tempAngle.y = Mathf.Clamp(Mathf.DeltaAngle(0, _tempAngle.y), -30, 30);
        CurrentLocalAngle = _tempAngle;
        wheel.localEulerAngles = CurrentLocalAngle;
    }
}
