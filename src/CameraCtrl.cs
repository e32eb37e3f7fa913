/*
 * Caches this object's Camera, then turns it toward lookAtTarget in LateUpdate, after this frame's
 * Update movement has been applied.
 */
using UnityEngine;

public class CameraCtrl : MonoBehaviour
{
    public Transform lookAtTarget;

    private Camera _currentCamera;

    private void Awake()
    {
        _currentCamera = transform.GetComponent<Camera>();
    }


    // Update is called once per frame
    void LateUpdate()
    {
        _currentCamera.transform.LookAt(lookAtTarget);
    }
}
