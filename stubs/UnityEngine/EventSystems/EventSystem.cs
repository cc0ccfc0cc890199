// Stand-in for Unity's UnityEngine.EventSystems.EventSystem with its touch input module (engine not available here): pointer dispatch from Input's fingers, one pointer a finger.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
        private const float DragThreshold = 10f;

        private static EventSystem _current;
        private static readonly Dictionary<int, PointerEventData> _pointers = new Dictionary<int, PointerEventData>();

        static EventSystem()
        {
            EngineLoop.OnReset += () =>
            {
                _current = null;
                _pointers.Clear();
            };
        }

        // No scene carries an EventSystem object: one is made on first use (a scene load destroys it, the next use makes a new one).
        public static EventSystem current
        {
            get
            {
                // Unity's EventSystem.current gives null when no EventSystem exists and never
                // makes one.
                if (_current == null)
                {
                    _current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return _current;
            }
        }

        #region Frame processing

        // Called by the player loop at the start of each frame, after Input.BeginFrameInternal.
        internal static void ProcessFrameInternal()
        {
            if ((_current != null && !_current.isActiveAndEnabled) || Input.touchCount == 0)
            {
                _pointers.Clear();
                return;
            }
            foreach (Touch touch in Input.touches)
            {
                PointerEventData pointer;
                _pointers.TryGetValue(touch.fingerId, out pointer);
                if (touch.phase == TouchPhase.Began)
                {
                    Press(touch);
                }
                else if (pointer == null)
                {
                    continue;
                }
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    Release(pointer, touch.position);
                }
                else
                {
                    Move(pointer, touch.position);
                }
            }
        }

        private static void Press(Touch touch)
        {
            var data = new PointerEventData()
            {
                pointerId = touch.fingerId,
                position = touch.position,
                pressPosition = touch.position,
                delta = Vector2.zero,
                eligibleForClick = true
            };
            _pointers[touch.fingerId] = data;
            // No pointer enter or exit events are sent here, unlike Unity, which sends them as the
            // pointer moves over objects.
            GameObject over = Raycast(touch.position);
            data.rawPointerPress = over;
            GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(over, h => h.OnPointerDown(data));
            data.pointerPress = pressed != null ? pressed : GetEventHandler<IPointerClickHandler>(over);
            // No initialize-potential-drag event goes to the drag object, unlike Unity, which
            // sends it on press.
            data.pointerDrag = GetEventHandler<IDragHandler>(over);
            if (data.pointerDrag == null)
            {
                data.pointerDrag = GetEventHandler<IBeginDragHandler>(over);
            }
        }

        private static void Move(PointerEventData data, Vector2 position)
        {
            data.delta = position - data.position;
            data.position = position;
            if (data.delta.sqrMagnitude <= 0f || data.pointerDrag == null)
            {
                return;
            }
            if (!data.dragging && (data.pressPosition - position).sqrMagnitude >= DragThreshold * DragThreshold)
            {
                Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
                data.dragging = true;
            }
            if (!data.dragging)
            {
                return;
            }
            if (data.pointerPress != data.pointerDrag)
            {
                Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                data.eligibleForClick = false;
                data.pointerPress = null;
                data.rawPointerPress = null;
            }
            Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
        }

        private static void Release(PointerEventData data, Vector2 position)
        {
            _pointers.Remove(data.pointerId);
            data.delta = position - data.position;
            data.position = position;
            GameObject over = Raycast(position);
            if (data.pointerPress != null)
            {
                Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            }
            else
            {
                // Nothing took the press: the pointer up goes to the first up handler over the pressed object.
                ExecuteHierarchy<IPointerUpHandler>(data.rawPointerPress, h => h.OnPointerUp(data));
            }
            GameObject clickHandler = GetEventHandler<IPointerClickHandler>(over);
            // A drag here always cancels the click, unlike Unity, which does not check dragging at
            // this step, so a click can still follow a drag when the press and drag object are
            // one.
            if (clickHandler != null && data.pointerPress == clickHandler && data.eligibleForClick && !data.dragging)
            {
                Execute<IPointerClickHandler>(clickHandler, h => h.OnPointerClick(data));
            }
            // No drop event is sent to the object under the finger, unlike Unity, which sends
            // OnDrop there before OnEndDrag.
            if (data.pointerDrag != null && data.dragging)
            {
                Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            }
        }

        #endregion

        #region Simulated click

        // Pointer down, up and click on that object (or its first handler parents) at its centre, with Input showing the
        // finger there while the handlers run. Does nothing while the EventSystem is disabled.
        public static void SimulateClick(GameObject target)
        {
            if (target == null || (_current != null && !_current.isActiveAndEnabled))
            {
                return;
            }
            Vector2 centre = Centre(target);
            var data = new PointerEventData()
            {
                position = centre,
                pressPosition = centre,
                eligibleForClick = true,
                rawPointerPress = target
            };
            Input.SetClickTouchInternal(centre, TouchPhase.Began);
            try
            {
                GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data));
                GameObject clickHandler = GetEventHandler<IPointerClickHandler>(target);
                data.pointerPress = pressed != null ? pressed : clickHandler;
                Input.SetClickTouchInternal(centre, TouchPhase.Ended);
                if (pressed != null)
                {
                    Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
                }
                else
                {
                    ExecuteHierarchy<IPointerUpHandler>(target, h => h.OnPointerUp(data));
                }
                data.pointerPress = clickHandler;
                Execute<IPointerClickHandler>(clickHandler, h => h.OnPointerClick(data));
            }
            finally
            {
                Input.ClearClickTouchInternal();
            }
        }

        private static Vector2 Centre(GameObject target)
        {
            var rectTransform = target.transform as RectTransform;
            if (rectTransform == null)
            {
                return target.transform.position;
            }
            var corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            return (corners[0] + corners[2]) * 0.5f;
        }

        #endregion

        #region Raycast

        // The topmost object under the point: highest root-canvas sortingOrder, then last in hierarchy order.
        private static GameObject Raycast(Vector2 point)
        {
            GameObject best = null;
            int bestOrder = int.MinValue;
            var seen = new HashSet<GameObject>();
            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
            {
                GameObject go = behaviour.gameObject;
                if (!seen.Add(go) || !IsRaycastTarget(go) || !PassesFilters(go, point))
                {
                    continue;
                }
                Canvas canvas = go.GetComponentInParent<Canvas>();
                int order = canvas != null ? canvas.rootCanvas.sortingOrder : 0;
                if (order >= bestOrder)
                {
                    best = go;
                    bestOrder = order;
                }
            }
            return best;
        }

        // A Graphic decides when the object has one; an object without a Graphic is hit through its pointer handlers.
        private static bool IsRaycastTarget(GameObject go)
        {
            if (!(go.transform is RectTransform))
            {
                return false;
            }
            bool hasGraphic = false;
            bool hasHandler = false;
            foreach (Component component in go.GetComponents<Component>())
            {
                var graphic = component as Graphic;
                if (graphic != null)
                {
                    hasGraphic = true;
                    if (graphic.isActiveAndEnabled && graphic.raycastTarget)
                    {
                        return true;
                    }
                }
                else if (IsPointerHandler(component) && IsLive(component))
                {
                    hasHandler = true;
                }
            }
            // Unity's GraphicRaycaster hits only Graphics, so there an object with handlers but no
            // Graphic is never hit.
            return !hasGraphic && hasHandler;
        }

        private static bool IsPointerHandler(Component component)
        {
            return component is IPointerDownHandler || component is IPointerUpHandler || component is IPointerClickHandler
                || component is IBeginDragHandler || component is IDragHandler || component is IEndDragHandler;
        }

        // The point must be inside the object and inside every enabled Mask above it; a CanvasGroup above it may block raycasts.
        private static bool PassesFilters(GameObject go, Vector2 point)
        {
            if (!RectTransformUtility.RectangleContainsScreenPoint((RectTransform)go.transform, point))
            {
                return false;
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Mask mask = t.GetComponent<Mask>();
                if (mask != null && mask.isActiveAndEnabled && t is RectTransform
                    && !RectTransformUtility.RectangleContainsScreenPoint((RectTransform)t, point))
                {
                    return false;
                }
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.isActiveAndEnabled && !group.blocksRaycasts)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Execution

        private static bool IsLive(Component component)
        {
            var behaviour = component as Behaviour;
            return behaviour == null || behaviour.isActiveAndEnabled;
        }

        private static bool CanHandle<T>(GameObject go)
        {
            foreach (Component component in go.GetComponents<Component>())
            {
                if (component is T && IsLive(component))
                {
                    return true;
                }
            }
            return false;
        }

        private static GameObject GetEventHandler<T>(GameObject go)
        {
            if (go == null)
            {
                return null;
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (CanHandle<T>(t.gameObject))
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        // Sends the event to every live handler component on the object; a handler's exception is logged, as Unity does.
        private static void Execute<T>(GameObject go, Action<T> handle)
        {
            if (go == null)
            {
                return;
            }
            foreach (Component component in go.GetComponents<Component>())
            {
                if (!(component is T) || !IsLive(component))
                {
                    continue;
                }
                try
                {
                    handle((T)(object)component);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> handle)
        {
            GameObject handler = GetEventHandler<T>(go);
            Execute(handler, handle);
            return handler;
        }

        #endregion
    }
}
