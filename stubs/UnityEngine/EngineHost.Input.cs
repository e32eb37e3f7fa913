// Stand-in for Unity's pointer input (EventSystem input module and raycasts): host calls that deliver touches to UI handlers; not the real engine.
using System;
using TMPro;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static PointerEventData s_Pointer;

        /// <summary>Pointer down then up at the middle of the object (a click when both land on the same handler).</summary>
        public static void Tap(GameObject go)
        {
            Vector2 p = ScreenCenter(go);
            if (PointerDown(go, p)) PointerUp(go, p);
        }

        /// <summary>
        /// Presses the pointer on go at screenPos: enter (go and its parents), down (nearest handler up the
        /// hierarchy). False (and nothing sent) if go is inactive, or an ICanvasRaycastFilter on it or a parent rejects the point.
        /// </summary>
        public static bool PointerDown(GameObject go, Vector2 screenPos)
        {
            if (s_Pointer != null) PointerUp(s_Pointer.pointerEnter, s_Pointer.position);
            OnReset -= ClearPointer;
            OnReset += ClearPointer;
            Camera cam = EventCamera(go);
            if (!Hit(go, screenPos, cam))
            {
                Debug.Log($"[Input] pointer on {(go == null ? "null" : go.name)} hits nothing");
                return false;
            }
            var d = new PointerEventData(null)
            {
                position = screenPos, button = PointerEventData.InputButton.Left,
                eligibleForClick = true
            };
            s_Pointer = d;
            Enter(d, go);
            var press = ExecuteEvents.ExecuteHierarchy(go, d, ExecuteEvents.pointerDownHandler);
            d.pointerPress = press != null ? press : ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            d.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            return true;
        }

        /// <summary>Moves the held pointer to screenPos over go: on the first move the press loses its click, then drag.</summary>
        public static void PointerDrag(GameObject go, Vector2 screenPos)
        {
            var d = s_Pointer;
            if (d == null && !PointerDown(go, screenPos)) return;
            d = s_Pointer;
            d.position = screenPos;
            if (go != d.pointerEnter) { Exit(d); Enter(d, go); }
            if (d.pointerDrag == null) return;
            if (!d.dragging)
            {
                d.dragging = true;
                if (d.pointerPress != d.pointerDrag && d.pointerPress != null)
                {
                    ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler);
                    d.eligibleForClick = false;
                    d.pointerPress = null;
                }
            }
            ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.dragHandler);
        }

        /// <summary>Releases the pointer over go at screenPos: up to the pressed handler, click if go's click handler is that one, exit.</summary>
        public static void PointerUp(GameObject go, Vector2 screenPos)
        {
            var d = s_Pointer;
            if (d == null) return;
            d.position = screenPos;
            if (d.pointerPress != null) ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler);
            var click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (d.pointerPress != null && d.pointerPress == click && d.eligibleForClick)
            {
                ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerClickHandler);
            }
            d.dragging = false;
            d.pointerPress = null;
            Exit(d);
            s_Pointer = null;
        }

        /// <summary>Clicks the middle of the text's link with that id, laid out as TMP_TextUtilities.FindIntersectingLink does.</summary>
        public static void ClickLink(TMP_Text text, string linkId)
        {
            var info = text.textInfo;
            int index = Array.FindIndex(info.linkInfo, l => l.GetLinkID() == linkId);
            if (index < 0) throw new ArgumentException($"No link '{linkId}' in text of {text.name}");
            Vector3 world = text.transform.TransformPoint(TMP_TextUtilities.LinkCenter(text, index));
            Vector2 p = RectTransformUtility.WorldToScreenPoint(EventCamera(text.gameObject), world);
            if (PointerDown(text.gameObject, p)) PointerUp(text.gameObject, p);
        }

        /// <summary>Types into the input field on go: sets its text.</summary>
        public static void Type(GameObject go, string text)
        {
            var field = go.GetComponent<TMP_InputField>();
            if (field == null) throw new ArgumentException($"{go.name} has no TMP_InputField");
            Type(field, text);
        }

        public static void Type(TMP_InputField field, string text)
        {
            if (!field.IsActive() || !field.IsInteractable())
            {
                Debug.Log($"[Input] {field.name} is not editable");
                return;
            }
            field.text = text;
        }

        static void ClearPointer() => s_Pointer = null;

        static void Enter(PointerEventData d, GameObject go)
        {
            d.pointerEnter = go;
            for (var t = go.transform; t != null; t = t.parent) ExecuteEvents.Execute(t.gameObject, d, ExecuteEvents.pointerEnterHandler);
        }

        static void Exit(PointerEventData d)
        {
            for (var t = d.pointerEnter != null ? d.pointerEnter.transform : null; t != null; t = t.parent)
                ExecuteEvents.Execute(t.gameObject, d, ExecuteEvents.pointerExitHandler);
            d.pointerEnter = null;
        }

        // UI objects use their canvas camera (none for overlay); world objects Camera.main.
        static Camera EventCamera(GameObject go)
        {
            if (go == null) return null;
            var canvas = go.GetComponentInParent<Canvas>();
            if (canvas == null) return Camera.main;
            return canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
        }

        static Vector2 ScreenCenter(GameObject go)
        {
            if (go == null) return Vector2.zero;
            var rt = go.transform as RectTransform;
            Vector3 world = rt != null ? rt.TransformPoint(rt.rect.center) : go.transform.position;
            return RectTransformUtility.WorldToScreenPoint(EventCamera(go), world);
        }

        static bool Hit(GameObject go, Vector2 p, Camera cam)
        {
            if (go == null || !go.activeInHierarchy) return false;
            for (var t = go.transform; t != null; t = t.parent)
            {
                foreach (var c in t.GetComponents<Component>())
                {
                    if (c is Behaviour b && !b.enabled) continue;
                    if (c is ICanvasRaycastFilter f && !f.IsRaycastLocationValid(p, cam)) return false;
                }
            }
            return true;
        }
    }
}
