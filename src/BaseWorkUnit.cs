/*
 * A trigger zone tracks whether a collider with the target tag ("Player" by default) is inside it
 * and forwards each entry and exit to subclasses. It also listens to the joystick-touch event and
 * calls TouchUpToDo when the touch is released while the target is inside. Awake caches the
 * collider before OnAwake runs, so subclasses can already use _selfCollider there.
 */
using UnityEngine;

public abstract class BaseWorkUnit : MonoBehaviour
{
    public bool drawGizmos = false;

    public bool isBoxArea;
    public Vector3 boxArea;
    public Vector3 drawOffset;
    public float radius = 1;
    public Color gizmosColor = Color.green;

    [SerializeField]
    private string targetTag = "Player";
    
    protected bool _inArea;
    protected Collider _selfCollider;
    

    private void Awake()
    {
        _selfCollider = GetComponent<Collider>();
        OnAwake();
    }

    private void Start()
    {
        OnStart();
        // The subscription is made in Start, after the subclass's OnStart.
        GlobalEvent.onJoystickTouch.Add(OnJoystickInput);
    }

    private void OnJoystickInput(bool state)
    {
        // Only a release (false) matters, and only while the target is inside; a press does
        // nothing here.
        if(!state && _inArea)
            TouchUpToDo();
    }

    protected virtual void TouchUpToDo()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(targetTag))
        {
            _inArea = true;
            OnTriggerEnterArea(other);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(targetTag))
        {
            _inArea = false;
            OnTriggerExitArea(other); 
        }
    }

    protected abstract void OnTriggerEnterArea(Collider other);

    protected abstract void OnTriggerExitArea(Collider other);

    protected abstract void OnAwake();

    protected abstract void OnStart();

    /// <summary>
    /// Draws a solid cube of size boxArea, or a sphere of the given radius, at the position offset
    /// by drawOffset; subclasses may override this to draw something else.
    /// </summary>
    protected virtual void OnDrawGizmosCustom()
    {
        Gizmos.color = gizmosColor;
        if (isBoxArea)
        {
            Gizmos.DrawCube(transform.position + drawOffset, boxArea);    
        }
        else
        {
            Gizmos.DrawSphere(transform.position + drawOffset, radius);    
        }
    }
    
    private void OnDrawGizmos()
    {
        if (!drawGizmos)
        {
            return;
        }
        OnDrawGizmosCustom();
    }
}
