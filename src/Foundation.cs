/*
 * A foundation with neighbour and edge slot lists. Each Check method hides slot i of its list
 * while another piece stands there.
 */
using System.Collections.Generic;
using UnityEngine;

public class Foundation : BuildingBlock
{
    public List<GameObject> foundationConnections;
    public List<GameObject> edgeConnections;

    public void CheckNearbyFoundations(int i)
    {
        CheckConnection(foundationConnections[i]);
    }

    public void CheckNearbyEdgeConnections(int i)
    {
        CheckConnection(edgeConnections[i]);
    }
}
