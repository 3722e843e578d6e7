/*
 * Rotates the inventory's camera object around the vertical axis while the pointer is held on this
 * UI element and the mouse moves horizontally. The pointer handlers toggle the held flag. Each
 * frame, Update adds horizontal mouse movement to a running total and applies it relative to a
 * rotation stored at Start. Nothing happens while the inventory reports being on the map, or while
 * it is closed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InvPlayerRot : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Inventory inv;
    private float mouseX;
    public bool dwn;
    private Quaternion q;
    private Quaternion originGOrot;

    private void Start()
    {
        if (!inv.in_map)
        {
            // The base rotation is captured once, from the third child of the inventory's first
            // child, and only when not on the map.
            originGOrot = inv.transform.GetChild(0).GetChild(2).rotation;
        }

    }
    private void Update()
        {
        if (!inv.in_map)
        {
            if (dwn & inv.isOpened)
            {
                mouseX += Input.GetAxis("Mouse X");
                // The total is never reset, so the angle carries over between drags; for example,
                // a total of 4.5 gives a yaw of 90 degrees past the stored rotation.
                inv.CameraGO.rotation = originGOrot * Quaternion.AngleAxis((mouseX * 20), Vector3.up);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        dwn = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        dwn = false;
    }
}
