/*
 * Makes a rigidbody float while it stays inside a trigger on layer 4. It pushes the body upward in
 * proportion to how far the trigger's origin lies above the body, and sets drag while inside. Drag
 * is cleared again on exit.
 */
using UnityEngine;

public class MyFloater : MonoBehaviour
{

    private Rigidbody rigidbody;

    public float floatUpSpeedLimit = 1.15f;
    public float floatUpSpeed = 1f;


    // Use this for initialization
    void Start()
    {
        // The rigidbody is fetched once, so the object must carry one before Start runs.
        rigidbody = GetComponent<Rigidbody>();
    }

    private void OnTriggerStay(Collider other)
    {
        // Layer 4 is Unity's built-in Water layer by default.
        if (other.gameObject.layer == 4)
        {
            
            float otherY = other.transform.position.y;
            float difference = (otherY - transform.position.y);
            float forceFactor = difference * floatUpSpeed;
            
            // Upward acceleration is gravity times depth times floatUpSpeed, clamped between 0 and
            // gravity times the limit. With gravity 9.81, a depth of 0.5 and speed 1, this gives
            // 4.905. The ceiling is 11.28, and a body above the trigger's origin gets 0.
            Vector3 force = new Vector3(0f, Mathf.Clamp(Mathf.Abs(Physics.gravity.y) * forceFactor, 0f, Mathf.Abs(Physics.gravity.y) * floatUpSpeedLimit), 0f);
            rigidbody.AddForce(force, ForceMode.Acceleration);

            rigidbody.drag = 0.99f;
            rigidbody.angularDrag = 0.8f;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 4)
        {
            // Drag and angular drag are set to 0 here, not to the values the rigidbody had before
            // it entered.
            rigidbody.drag = 0f;
            rigidbody.angularDrag = 0f;
        }
    }
}
