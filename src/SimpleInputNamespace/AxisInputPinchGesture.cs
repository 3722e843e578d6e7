/*
 * Turns two-finger pinch movement into one SimpleInput axis value. The required multi-drag
 * listener calls OnUpdate with the current pointers and the active listener. This component
 * registers with it while enabled, and priority decides whether it yields to other gestures.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
namespace SimpleInputNamespace
{
    [RequireComponent(typeof(SimpleInputMultiDragListener))]
    public class AxisInputPinchGesture : MonoBehaviour, ISimpleInputDraggableMultiTouch
    {
        public SimpleInput.AxisInput axis = new SimpleInput.AxisInput();

        public float sensitivity = 1f;
        public bool invertValue;
        public int Priority { get { return 2; } }
        
        private SimpleInputMultiDragListener eventReceiver;

        private void Awake()
        {
            this.eventReceiver = this.GetComponent<SimpleInputMultiDragListener>();
        }

        private void OnEnable()
        {
            this.eventReceiver.AddListener( this );
            this.axis.StartTracking();
        }

        private void OnDisable()
        {
            this.eventReceiver.RemoveListener( this );
            this.axis.StopTracking();
        }

        public bool OnUpdate( List<PointerEventData> mousePointers, List<PointerEventData> touchPointers, ISimpleInputDraggableMultiTouch activeListener )
        {
            // The axis is cleared on each call, so it holds a value only on frames with a pinch.
            this.axis.value = 0f;

            // No multi-touch or another handler with higher priority is active
            if( activeListener != null && activeListener.Priority > this.Priority )
                return false;

            // With one finger left while this gesture is active, that finger's press position
            // moves to where it is now.
            if( touchPointers.Count < 2 )
            {
                if( activeListener == (ISimpleInputDraggableMultiTouch) this && touchPointers.Count == 1 )
                    touchPointers[0].pressPosition = touchPointers[0].position;

                return false;
            }

            PointerEventData touch1 = touchPointers[touchPointers.Count - 1];
            PointerEventData touch2 = touchPointers[touchPointers.Count - 2];

            // The change is the length of the two fingers' relative motion: deltas (5,0) and
            // (-5,0) give 10. distanceIncreased is true when the fingers are now closer than a
            // frame ago, so by default moving closer gives a negative value and moving apart a
            // positive one.
            float distanceChange = ( touch2.delta - touch1.delta ).magnitude;
            bool distanceIncreased = ( touch2.position - touch1.position ).sqrMagnitude < ( touch2.position - touch2.delta - ( touch1.position - touch1.delta ) ).sqrMagnitude;
            if( this.invertValue != distanceIncreased )
                distanceChange = -distanceChange;

            // Scaled by sensitivity and the resolution multiplier; returning true reports that
            // this frame's pointers produced a pinch.
            this.axis.value = distanceChange * this.sensitivity * SimpleInputUtils.ResolutionMultiplier;

            return true;
        }
    }
}
