using UnityEngine;

/// <summary>
/// Turns its leaf openAngle degrees about the hinge when opened, and back when shut.
/// </summary>
public class Door : MonoBehaviour
{
    public Transform leaf;
    public float openAngle = 90f;
    public bool isOpen;

    public void InvertDoorState(bool open)
    {
        if (open == isOpen)
            return;
        isOpen = open;
        leaf.localRotation = Quaternion.AngleAxis(open ? openAngle : 0f, Vector3.up);
    }
}
