/*
 * Each frame finds a door near the player and passes true or false to its InvertDoorState,
 * depending on horizontal distance.
 */
using UnityEngine;

public class DoorOpener : MonoBehaviour
{
    public Inventory inv;
    public Collider[] coll;
    public float reachDistance = 3f;
    Door door;
    private void Update()
    {
        // Only the first collider with a Door in its parents is taken; if none is found, the door
        // from an earlier frame is kept.
        coll = Physics.OverlapSphere(inv.player.position, reachDistance);
        foreach(Collider c in coll)
        {
            if (c.GetComponentInParent<Door>())
            {
                door = c.GetComponentInParent<Door>();
                break;
            }
            
        }
        if (door)
        {
            //open door if player is in area
            Vector3 betweenVector = inv.player.position - door.transform.position;
            // Uses x and z only, so height differences are ignored.
            if (new Vector2(betweenVector.x,betweenVector.z).magnitude < reachDistance)
            {
                door.InvertDoorState(true);
            } else
            {
                door.InvertDoorState(false);
                door = null;
            }
        }
    }
}
