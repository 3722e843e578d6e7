// Stand-in for the parts of the SimpleInput package that the game uses, written from its callers in
// src/SimpleInputNamespace and InventoryChunk/Movement: tracked axes, the per-frame OnUpdate event,
// the multi-pointer drag listener, the swipe gesture base and an on-screen joystick.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using SimpleInputNamespace;

/// <summary>
/// Tracking is only a shared count: StartTracking and StopTracking move it, and while it is above
/// zero a persistent Ticker raises OnUpdate each frame, though the ticker is never removed when the
/// count falls back. Input values live on the input objects themselves, with no key and no lookup,
/// unlike the package, whose inputs are registered under their key and read back with calls such as
/// SimpleInput.GetAxis.
/// </summary>
public static class SimpleInput
{
    /// <summary>Raised once a frame while any axis is tracked.</summary>
    public static event UpdateCallback OnUpdate;
    public delegate void UpdateCallback();

    static int tracking;
    static Ticker ticker;

    public class AxisInput : BaseInput<string, float> { }

    internal static void Track(int change)
    {
        tracking += change;
        if (tracking > 0 && !ticker)
        {
            GameObject go = new GameObject("SimpleInput");
            Object.DontDestroyOnLoad(go);
            ticker = go.AddComponent<Ticker>();
        }
    }

    class Ticker : MonoBehaviour
    {
        void Update()
        {
            if (tracking > 0 && OnUpdate != null) OnUpdate();
        }
    }
}

namespace SimpleInputNamespace
{
    public class BaseInput<K, V>
    {
        public V value;
        bool tracked;
        public void StartTracking() { if (!tracked) { tracked = true; SimpleInput.Track(1); } }
        public void StopTracking() { if (tracked) { tracked = false; SimpleInput.Track(-1); } }
    }

    public static class SimpleInputUtils
    {
        /// <summary>Scales pixel distances to a 1080-pixel-high reference screen.</summary>
        public static float ResolutionMultiplier { get { return 1080f / Screen.height; } }
    }

    public interface ISimpleInputDraggableMultiTouch
    {
        int Priority { get; }
        bool OnUpdate(List<PointerEventData> mousePointers, List<PointerEventData> touchPointers, ISimpleInputDraggableMultiTouch activeListener);
    }

    /// <summary>Collects the pointers pressed on its object and, each frame, offers them to its listeners, higher priority first.</summary>
    public class SimpleInputMultiDragListener : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        readonly List<ISimpleInputDraggableMultiTouch> listeners = new List<ISimpleInputDraggableMultiTouch>();
        readonly List<PointerEventData> mousePointers = new List<PointerEventData>(), touchPointers = new List<PointerEventData>();
        ISimpleInputDraggableMultiTouch activeListener;

        public void AddListener(ISimpleInputDraggableMultiTouch listener)
        {
            listeners.Add(listener);
            listeners.Sort((a, b) => b.Priority.CompareTo(a.Priority));
        }
        public void RemoveListener(ISimpleInputDraggableMultiTouch listener)
        {
            listeners.Remove(listener);
            if (activeListener == listener) activeListener = null;
        }

        void Update()
        {
            ISimpleInputDraggableMultiTouch active = null;
            foreach (ISimpleInputDraggableMultiTouch l in listeners.ToList())
                if (l.OnUpdate(mousePointers, touchPointers, active ?? activeListener) && active == null) active = l;
            activeListener = active;
        }

        List<PointerEventData> Of(PointerEventData d) { return d.pointerId < 0 ? mousePointers : touchPointers; }
        public void OnPointerDown(PointerEventData eventData) { if (!Of(eventData).Contains(eventData)) Of(eventData).Add(eventData); }
        public void OnDrag(PointerEventData eventData) { }
        public void OnPointerUp(PointerEventData eventData) { Of(eventData).Remove(eventData); }
    }

    /// <summary>A one-pointer swipe longer than swipeAmount pixels (on the reference screen) sets Input.value to Value.</summary>
    [RequireComponent(typeof(SimpleInputMultiDragListener))]
    public abstract class SwipeGestureBase<K, V> : MonoBehaviour, ISimpleInputDraggableMultiTouch
    {
        public float swipeAmount = 50f;
        protected abstract BaseInput<K, V> Input { get; }
        protected abstract V Value { get; }
        public abstract int Priority { get; }
        SimpleInputMultiDragListener eventReceiver;

        protected virtual void Awake() { eventReceiver = GetComponent<SimpleInputMultiDragListener>(); }
        protected virtual void OnEnable() { eventReceiver.AddListener(this); Input.StartTracking(); }
        protected virtual void OnDisable() { eventReceiver.RemoveListener(this); Input.StopTracking(); }

        public bool OnUpdate(List<PointerEventData> mousePointers, List<PointerEventData> touchPointers, ISimpleInputDraggableMultiTouch activeListener)
        {
            Input.value = default(V);
            if (activeListener != null && activeListener != (ISimpleInputDraggableMultiTouch)this && activeListener.Priority > Priority) return false;
            List<PointerEventData> pointers = touchPointers.Count > 0 ? touchPointers : mousePointers;
            if (pointers.Count != 1) return false;
            if ((pointers[0].position - pointers[0].pressPosition).magnitude * SimpleInputUtils.ResolutionMultiplier < swipeAmount) return false;
            Input.value = Value;
            return true;
        }
    }

    /// <summary>On-screen joystick: the drag offset from the press point within movementAreaRadius gives xAxis and yAxis from -1 to 1; both return to 0 on release.</summary>
    public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public SimpleInput.AxisInput xAxis = new SimpleInput.AxisInput();
        public SimpleInput.AxisInput yAxis = new SimpleInput.AxisInput();
        public float movementAreaRadius = 75f;
        Vector2 pressPosition;

        void OnEnable() { xAxis.StartTracking(); yAxis.StartTracking(); }
        void OnDisable() { xAxis.StopTracking(); yAxis.StopTracking(); }

        public void OnPointerDown(PointerEventData eventData) { pressPosition = eventData.position; }
        public void OnDrag(PointerEventData eventData)
        {
            Vector2 offset = eventData.position - pressPosition;
            if (offset.magnitude > movementAreaRadius) offset = offset * (movementAreaRadius / offset.magnitude);
            xAxis.value = offset.x / movementAreaRadius;
            yAxis.value = offset.y / movementAreaRadius;
        }
        public void OnPointerUp(PointerEventData eventData) { xAxis.value = 0; yAxis.value = 0; }
    }
}
