/*
 * Publishes raw mouse movement as two SimpleInput axes, refreshed on each SimpleInput update while
 * the component is enabled.
 */
using UnityEngine;

namespace SimpleInputNamespace
{
    public class AxisInputMouse : MonoBehaviour
    {
        public SimpleInput.AxisInput xAxis = new SimpleInput.AxisInput();
        public SimpleInput.AxisInput yAxis = new SimpleInput.AxisInput();

        private void OnEnable()
        {
            this.xAxis.StartTracking();
            this.yAxis.StartTracking();
            SimpleInput.OnUpdate += this.OnUpdate;
        }

        private void OnDisable()
        {
            this.xAxis.StopTracking();
            this.yAxis.StopTracking();
            SimpleInput.OnUpdate -= this.OnUpdate;
        }

        private void OnUpdate()
        {
            // While any touch is active both axes read 0, so mouse deltas count only when there
            // are no touches.
            if (Input.touchCount == 0)
            {
                this.xAxis.value = Input.GetAxisRaw("Mouse X");
                this.yAxis.value = Input.GetAxisRaw("Mouse Y");
            }
            else
            {
                this.xAxis.value = 0f;
                this.yAxis.value = 0f;
            }
        }
    }
}
