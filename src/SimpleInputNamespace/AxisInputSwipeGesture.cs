/*
 * Supplies a float axis, its magnitude value and priority 1, below the pinch's 2, to the shared
 * swipe gesture logic.
 */
namespace SimpleInputNamespace
{
    public class AxisInputSwipeGesture : SwipeGestureBase<string, float>
    {
        public SimpleInput.AxisInput axis = new SimpleInput.AxisInput();

        public float value = 1f;

        protected override BaseInput<string, float> Input { get { return this.axis; } }
        protected override float Value { get { return this.value; } }
        public override int Priority { get { return 1; } }
    }
}
