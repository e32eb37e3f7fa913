/*
 * Keeps a UI element over a 3D object: each frame the target's world position is projected to
 * screen space by the main camera, then mapped into the parent rect's local space through the UI
 * camera and shifted by offset. Nothing moves until SetTarget supplies a target, and OnEnable must
 * have cached the cameras and rects before SetPosition runs.
 */
using UnityEngine;

/*
挂载在UI需要跟随的物体上

要求UI物体的anchorpoint都设置在中心

使用步骤：
1.在UI下创建一个空物体，挂载UIFollow3D
2.调用target的Setter方法，传入需要跟随的物体Transform
3.可以调用Setteroffset，给一个偏移量，让UI不会遮挡在3D物体上
*/
public class UIFollow3D : MonoBehaviour
{
    [Header("偏移量")]
    public Vector3 offset;
    private Camera cameraMain;
    private Camera cameraUI;

    protected Transform followTransform;   //跟随物体

    private RectTransform container;

    protected RectTransform rect;

    void OnEnable()
    {
        cameraMain = Camera.main;
        // Without an object tagged UICamera, cameraUI stays null, which the conversion treats as a
        // screen-space overlay canvas.
        GameObject ui = GameObject.FindGameObjectWithTag("UICamera");
        if (ui != null)
        {
            cameraUI = ui.GetComponent<Camera>();
        }
        rect = transform as RectTransform;
        container = transform.parent as RectTransform;
    }

    protected virtual void Update()
    {
        if (followTransform != null)
        {

            SetPosition();
        }
    }
    public void SetPosition(Transform customTrans = null)
    {
        Vector2 temp = RectTransformUtility.WorldToScreenPoint(cameraMain, customTrans ? customTrans.position : followTransform.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(container, temp, cameraUI, out convertPosition);
        // Writes only when x or y differ or z is nonzero, avoiding redundant transform updates.
        if (rect.localPosition.x != convertPosition.x || rect.localPosition.y != convertPosition.y || rect.localPosition.z != 0)
        {
            position.x = convertPosition.x;
            position.y = convertPosition.y;
            position.z = 0;
            Vector3 p = position;
            p += this.offset;
            //使用localPosition定位，不要使用position, 因为在canvas的某些情况下会出现偏移量
            rect.localPosition = p;
        }
    }

    public void SetTarget(Transform target)
    {
        followTransform = target;
    }

    public void SetOffset(Vector3 offset)
    {
        this.offset = offset;
    }

    Vector3 position;
    Vector2 convertPosition;
}
