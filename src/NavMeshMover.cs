using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;


/// <summary>
/// Walks the agent through the children of destinationsParent in order and loops back to the first.
/// </summary>
public class NavMeshMover : MonoBehaviour {


    protected NavMeshAgent agent;
    protected Animation animation;
    public Transform destinationsParent;
    /// <summary>
    /// Read once in Start, so children added later are not visited. There must be at least one
    /// child.
    /// </summary>
    protected Transform[] destinations;     //children of destinationsParent, for easier adding and deleting
    public int targetIndex = 0;             //the current destination index in destinations
    private GameObject initialPositionHolder;    //has the same initial position/orientation ad the customer
    protected Rigidbody rigidbody;


    // Use this for initialization
    void Start () {

        animation = GetComponent<Animation>();
        agent = GetComponent<NavMeshAgent>();
        rigidbody = GetComponent<Rigidbody>();

        
        //put the positions of children of destinationsParent into an array
        destinations = new Transform[destinationsParent.childCount];
        for (int i = 0; i < destinationsParent.childCount; i++)
        {
            destinations[i] = destinationsParent.GetChild(i);
        }

        // A separate object holds the start pose, because this transform moves.
        initialPositionHolder = new GameObject();
        initialPositionHolder.transform.SetPositionAndRotation(transform.position, transform.rotation);
        StartCoroutine("SetDestinationCoroutine");
    }
	
	// Update is called once per frame
	void Update () {

        if (!agent.hasPath)
        {
            // The clip name is checked so the clip is not restarted every frame.
            if (animation.clip.name != "idle")
            {
                animation.Stop();
                animation.clip = animation.GetClip("idle");
                animation.Play();
            }
        }
        else
        {
            if (animation.clip.name != "walk")
            {
                animation.Stop();
                animation.clip = animation.GetClip("walk");
                animation.Play();
            }
        }

    }

    /// <summary>
    /// Wait at least 1 sec to give the navmesh enough time to start.
    /// Then set the target destination of the navmesh agent.
    /// Then wait atleast 5 sec so that the navmesh can get there before this happens again.
    /// Repeat while changing the destination (to the next position/node).
    /// </summary>
    /// <returns></returns>
    private IEnumerator SetDestinationCoroutine()
    {
        yield return new WaitForSeconds(1f);
        while(true)
        {
            // A new target is set only once the previous path is gone. With 3 destinations the
            // order is 0, 1, 2, 0.
            if(!agent.hasPath)
            {
                agent.SetDestination(destinations[targetIndex].position);
                targetIndex++;
                if (targetIndex == destinations.Length)
                    targetIndex = 0;
            }
            yield return new WaitForSeconds(5f);
        }
    }


    public virtual void Reset()
    {
        // Stopped first so it cannot set a new target while the path is being cleared.
        StopCoroutine("SetDestinationCoroutine");

        targetIndex = 0;
        agent.isStopped = true;
        agent.ResetPath();
        agent.isStopped = false;
        transform.SetPositionAndRotation(initialPositionHolder.transform.position, initialPositionHolder.transform.rotation);

        //reset the rigid body.
        rigidbody.isKinematic = true;
        rigidbody.velocity = new Vector3(0, 0, 0);
        rigidbody.ResetInertiaTensor();
        rigidbody.isKinematic = false;

        StartCoroutine("SetDestinationCoroutine");
    }
}
