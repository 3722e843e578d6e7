/*
 * Editor and runtime tool that scatters copies of a prefab on a plane. Setting spawn in the
 * Inspector makes the next Update call SpawnGO HowManySpawn times. Each call picks a random spot
 * and instantiates only when an overlap box there finds exactly number colliders. Otherwise it
 * retries recursively, giving up after a streak of misses. Setting respawn moves the last spawned
 * object to a new random spot without any overlap test.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Spawner : MonoBehaviour
{
    public Collider[] objects;
    public GameObject go, spawned;
    public Transform parent;
    public MeshCollider _plane;
    public int HowManySpawn;
    /// <summary>
    /// Counts consecutive failed placements. It is reset on a success or on giving up.
    /// </summary>
    public int d;
    public int number;
    public float x, y, z;
    public Vector3 SpawnPos;
    public Vector3 scale;
    public bool spawn, respawn;

    void Update()
    {
        if (spawn)
        {

            for (int i = 0; i < HowManySpawn; i++)
            {
                SpawnGO();
            }
            // The flag is cleared after one batch, so the batch runs once per toggle, including in
            // edit mode.
            spawn = false;
        }

        if (respawn)
        {
            // x and z range between minus and plus the plane's bounds extents, while y keeps its
            // Inspector value.
            x = Random.Range(-_plane.bounds.extents.x, _plane.bounds.extents.x);
            z = Random.Range(-_plane.bounds.extents.z, _plane.bounds.extents.z);
            SpawnPos = new Vector3(x, y, z);
            if (spawned) spawned.transform.position = SpawnPos;
            respawn = false;
        }
   }

    void SpawnGO()
    {
        x = Random.Range(-_plane.bounds.extents.x, _plane.bounds.extents.x);
        z = Random.Range(-_plane.bounds.extents.z, _plane.bounds.extents.z);
        SpawnPos = new Vector3(x, y, z);

        // scale is passed as the box's half-extents, so a scale of (1, 1, 1) tests a 2 by 2 by 2
        // box.
        objects = Physics.OverlapBox(SpawnPos, scale);
        // The count must match exactly. With number set to 1, a spot touching only the ground
        // collider is accepted, and any extra collider rejects it.
        if (objects.Length == number)
        {
            d = 0;
            spawned = Instantiate(go, SpawnPos, Quaternion.identity);
            if (parent)
            {
                spawned.transform.SetParent(parent);

            }

        }


        else
        {
                           
            d++;
           
            // Misses number the counter 1, 2 and onward, so the call gives up after 11 misses in a
            // row. A batch can end up with fewer objects than HowManySpawn.
            if (d > 10)
            {
                d = 0;
                print("10++");
            }
            else
            {
                SpawnGO();}

            
}


}

}
