/*
 * Stair block that gathers colliders overlapping its first child and can enable its separate door
 * mesh colliders.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stairs : BuildingBlock,ICheckColliders
{

    [SerializeField] List<MeshCollider> _doorMeshColliders;

    public void CheckColliders()
    {
        detectedColliders = new List<Collider>();
        // Half extents 0.2, 0.5, 1.0 give a 0.4 by 1 by 2 box turned with the stairs; the mask
        // skips the connection layers.
        Collider[] colliders = Physics.OverlapBox(
            transform.GetChild(0).position,
            new Vector3(0.2f, 0.5f, 1.0f),
            transform.rotation,
            ~LayerMask.GetMask("FoundationConnection", "EdgeConnection", "CeilingConnection", "DoorConnection", "stairConnection"
            ));

        detectedColliders.AddRange(colliders);
    }
    public void TurnOnSeparateDoorColliders()
    { 
        foreach(MeshCollider c in _doorMeshColliders)
        {
            c.enabled = true;
        }
    }
}
