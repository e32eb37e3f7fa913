using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Touch joystick. Direction is the vector from the background's centre to the pointer over the
/// background's radius (length at most 1, limited by axisOptions); zero when not touched. Touch
/// down and up are reported through GlobalEvent.onJoystickTouch (true, false). A floating
/// joystick shows its background at the touch and hides it on release; a dynamic one moves it to
/// the touch and back home on release; a fixed one stays put.
/// </summary>
public class VariableJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public JoystickType joystickType = JoystickType.Fixed;
    public AxisOptions axisOptions = AxisOptions.Both;
    [SerializeField] private RectTransform background;
    [SerializeField] private RectTransform handle;
    [SerializeField] private float handleRange = 1;

    private Canvas _canvas;
    private Vector3 _homePosition;
    private Vector2 _input = Vector2.zero;

    public Vector2 Direction => _input;

    private void Start()
    {
        _canvas = GetComponentInParent<Canvas>();
        _homePosition = background.position;
        if (joystickType == JoystickType.Floating)
        {
            background.gameObject.SetActive(false);
        }
    }

    private Camera CanvasCamera =>
        _canvas != null && _canvas.renderMode != RenderMode.ScreenSpaceOverlay ? _canvas.worldCamera : null;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (joystickType != JoystickType.Fixed)
        {
            var parent = background.parent as RectTransform;
            if (parent != null && RectTransformUtility.ScreenPointToWorldPointInRectangle(parent, eventData.position, CanvasCamera, out var world))
            {
                background.position = world;
            }
            background.gameObject.SetActive(true);
        }
        GlobalEvent.onJoystickTouch.Emit(true);
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 center = RectTransformUtility.WorldToScreenPoint(CanvasCamera, background.position);
        var radius = background.rect.size / 2;
        var input = eventData.position - center;
        input = new Vector2(radius.x > 0 ? input.x / radius.x : 0, radius.y > 0 ? input.y / radius.y : 0);
        if (axisOptions == AxisOptions.Horizontal)
        {
            input.y = 0;
        }
        else if (axisOptions == AxisOptions.Vertical)
        {
            input.x = 0;
        }
        if (input.magnitude > 1)
        {
            input = input.normalized;
        }
        _input = input;
        if (handle != null)
        {
            handle.anchoredPosition = new Vector2(input.x * radius.x, input.y * radius.y) * handleRange;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _input = Vector2.zero;
        if (handle != null)
        {
            handle.anchoredPosition = Vector2.zero;
        }
        if (joystickType == JoystickType.Floating)
        {
            background.gameObject.SetActive(false);
        }
        else if (joystickType == JoystickType.Dynamic)
        {
            background.position = _homePosition;
        }
        GlobalEvent.onJoystickTouch.Emit(false);
    }
}
