using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A wall or other piece standing on a foundation's edge; ceilings attach on top of it.
/// </summary>
public class EdgeBlock : BuildingBlock
{
    public List<GameObject> ceilingConnections;

    public void CheckNearbyCeilings(int i)
    {
        CheckConnection(ceilingConnections[i]);
    }
}
