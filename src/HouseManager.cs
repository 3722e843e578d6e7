/*
 * Rebuilds the list of building blocks under this object, then asks each foundation, edge block
 * and ceiling to recheck its nearby connections, with one call per connection index. A block
 * carrying several of these components gets each kind of check.
 */
using System.Collections.Generic;
using UnityEngine;

public class HouseManager : MonoBehaviour
{
    public List<BuildingBlock> buildingBlocks = new List<BuildingBlock>();
    public void UpdateBuildingBlocks()
    {
        // Cleared first so repeated calls don't pile up duplicates; GetComponentsInChildren also
        // returns a block on this object itself and by default skips inactive ones.
        buildingBlocks.Clear();
        buildingBlocks.AddRange(transform.GetComponentsInChildren<BuildingBlock>());

        foreach (BuildingBlock building in buildingBlocks)
        {
            if (building.GetComponent<Foundation>() != null)
            {
                Foundation f = building.GetComponent<Foundation>();

                for (int i = 0; i < f.foundationConnections.Count; i++)
                {
                    f.CheckNearbyFoundations(i);
                }

                for (int i = 0; i < f.edgeConnections.Count; i++)
                {
                    f.CheckNearbyEdgeConnections(i);
                }
            }

            if (building.GetComponent<EdgeBlock>() != null)
            {
                EdgeBlock e = building.GetComponent<EdgeBlock>();
                for (int i = 0; i < e.ceilingConnections.Count; i++)
                {
                    e.CheckNearbyCeilings(i);
                }
            }

            if (building.GetComponent<Ceiling>() != null)
            {
                Ceiling e = building.GetComponent<Ceiling>();
                for (int i = 0; i < e.ceilingConnections.Count; i++)
                {
                    e.CheckNearbyCeilings(i);
                }
            }
        }
    }
}
