using System.Collections.Generic;
using UnityEngine;

public interface ICheckColliders
{
    void CheckColliders();
}

/// <summary>
/// A placed piece of a house. A connection slot is a child object where another piece can be
/// attached; it is switched off while another piece already stands at it.
/// </summary>
public class BuildingBlock : MonoBehaviour
{
    public BuildScriptableObject bso;
    public List<Collider> detectedColliders;

    protected void CheckConnection(GameObject connection)
    {
        int connectionLayers = LayerMask.GetMask("FoundationConnection", "EdgeConnection", "CeilingConnection", "DoorConnection", "stairConnection");
        bool taken = false;
        foreach (Collider c in Physics.OverlapSphere(connection.transform.position, 0.1f, ~connectionLayers))
        {
            BuildingBlock other = c.GetComponentInParent<BuildingBlock>();
            if (other && other != this)
            {
                taken = true;
                break;
            }
        }
        connection.SetActive(!taken);
    }
}
