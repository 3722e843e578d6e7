/*
 * A ceiling piece: CheckNearbyCeilings(i) hides ceiling slot i while another piece occupies it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ceiling : BuildingBlock
{
    public List<GameObject> ceilingConnections;

    public void CheckNearbyCeilings(int i)
    {
        CheckConnection(ceilingConnections[i]);
    }
}
