/*
 * Moves an animal to random nearby points on the navmesh and animates it by speed. Start sets the
 * agent's speed and schedules MoveAnimal to repeat. Each MoveAnimal call sends the agent to a
 * reachable point found around a random offset within moveDistance of the animal. Update feeds the
 * animator a normalized speed. All of this pauses while inv.ind.Stopped is true.
 */
using UnityEngine;

using UnityEngine.AI;

public class AiAnimal : MonoBehaviour
{
    public Inventory inv;

    public NavMeshAgent nmg;

    public float EnemySpeed = 4f;

    public float ChangePositionTime = 5f;

    public float moveDistance = 10f;

    public Animator animator;



    public void Start() 
    {
        
        nmg.speed = EnemySpeed;

        InvokeRepeating("MoveAnimal", ChangePositionTime, ChangePositionTime);

    }

 

    private Vector3 RandomNavSphere(float distance)
    {

        if (inv.ind.Stopped == false)
        {
            NavMeshHit hit;
            NavMesh.SamplePosition(Random.insideUnitSphere * distance + transform.position, out hit, distance, NavMesh.AllAreas);
            return hit.position;
        }
        else
        {
            return Vector3.zero;
        }


    }

 

    void MoveAnimal()

    {

        if (inv.ind.Stopped == false)
        {
            nmg.SetDestination(RandomNavSphere(moveDistance));
        }

    }

 

    private void Update()
    {
        if (inv.ind.Stopped == false)
        {
            // Speed is the actual velocity over the set speed, so moving at 2 with speed 4 gives
            // 0.5.
            animator.SetFloat("Speed", nmg.velocity.magnitude / nmg.speed);
        }
    }



}
