/*
 * Feeds a SimpleInput axis with a fixed value while a chosen key is held and 0 otherwise,
 * refreshed on each SimpleInput update while enabled.
 */
using UnityEngine;

namespace SimpleInputNamespace
{
    public class AxisInputKeyboard : MonoBehaviour
    {
        public SimpleInput.AxisInput axis = new SimpleInput.AxisInput();

        public float value = 1f;
        [SerializeField]
        private KeyCode key;

        private void OnEnable()
        {
            this.axis.StartTracking();
            // Tracking and the update handler are paired with their removal in OnDisable.
            SimpleInput.OnUpdate += this.OnUpdate;
        }

        private void OnDisable()
        {
            this.axis.StopTracking();
            SimpleInput.OnUpdate -= this.OnUpdate;
        }

        private void OnUpdate()
        {
            this.axis.value = Input.GetKey(this.key) ? this.value : 0f;
        }
    }
}
