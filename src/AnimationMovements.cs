/*
 * Walks a character back and forth along a route made from the children of waypointsParent. Start
 * collects those children, plays idle and starts MoveTowardsCoroutine. That coroutine switches to
 * walk and visits each waypoint on the horizontal plane. At the route's end it idles eight
 * seconds, reverses the array and walks back. targetIndex is shared between that coroutine and
 * Reset, which restarts the walk from a chosen waypoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationMovements : MonoBehaviour {

    protected Animation animation;
    public float speed = 1f;
    public float rotationSpeed = 30.0f;
    public Transform waypointsParent;
    protected Transform[] waypoints;
    protected int targetIndex = 0;
    protected bool moveForward = true;
   
	// Use this for initialization
	void Start () {
        // The route follows the child order under waypointsParent, so reordering those children
        // changes the route.
        waypoints = new Transform[waypointsParent.childCount];
        for (int i = 0; i < waypoints.Length; ++i)
        {
            waypoints[i] = waypointsParent.GetChild(i);
        }
        animation = GetComponent<Animation>();
        animation.Stop();
        animation.clip = animation.GetClip("idle");
        animation.Play();
        StartCoroutine("MoveTowardsCoroutine");
	}


    /// <summary>
    /// Turns about the Y axis until 15 degrees in total have passed; at rotationSpeed 30 that takes
    /// about half a second, and the last frame can turn slightly past 15.
    /// </summary>
    IEnumerator RotateCoroutine()
    {
        float rotateAngle = 15f;

        while (rotateAngle > 0)
        {

            float deltaRotation = Time.deltaTime * rotationSpeed;
            Debug.Log("Rotating by " + deltaRotation);
            transform.Rotate(Vector3.up * deltaRotation);
            rotateAngle -= deltaRotation;

            yield return null;
        }
    }

    IEnumerator MoveTowardsCoroutine()
    {

        animation.clip = animation.GetClip("walk");
        animation.Play();
        while (true)
        {
            for(int i = targetIndex; i < waypoints.Length; ++i) 
            {
                targetIndex = i;

                Vector3 projPosition = new Vector3(transform.position.x, 0, transform.position.z);
                Vector3 projTarget = new Vector3(waypoints[i].position.x, 0, waypoints[i].position.z);

                transform.LookAt(new Vector3(waypoints[i].position.x, transform.position.y, waypoints[i].position.z));

                // Distances compare X and Z only, so a waypoint at a different height still counts
                // as reached within 0.1 units.
                while(Vector3.Distance(projPosition, projTarget) > .1f)
                {
                    
                    Vector3 direction = waypoints[i].position - transform.position;
                    direction.y = 0;
                    
                    // Each frame moves speed times deltaTime; at speed 1 and 60 fps that is about
                    // 0.017 units, well under the 0.1 arrival margin.
                    transform.position += direction.normalized * speed * Time.deltaTime;

                    projPosition = new Vector3(transform.position.x, 0, transform.position.z);
                    projTarget = new Vector3(waypoints[i].position.x, 0, waypoints[i].position.z);



                    yield return null;
                }
            }

            animation.Stop();
            animation.clip = animation.GetClip("idle");
            animation.Play();
            yield return new WaitForSeconds(8.0F);
            animation.Stop();
            animation.clip = animation.GetClip("walk");
            animation.Play();

            // The copy is read while the original is overwritten, so [A, B, C] becomes [C, B, A];
            // writing in place alone would read slots already overwritten.
            Transform[] waypointsCopy = new Transform[waypoints.Length];
            waypoints.CopyTo(waypointsCopy, 0);
            for (int i = 0; i < waypoints.Length; ++i)
            {
                waypoints[i] = waypointsCopy[waypoints.Length - i - 1];
            }

            targetIndex = 0;
            
        }
    }

    public virtual void Reset()
    {
        StopCoroutine("MoveTowardsCoroutine");
        
        // Integer Random.Range excludes its upper bound, so with 6 waypoints the start index is 0,
        // 1 or 2, always in the first half of the route.
        targetIndex = Random.Range(0, waypoints.Length / 2);
        transform.position = waypoints[targetIndex].transform.position;
        StartCoroutine("MoveTowardsCoroutine");
    }

    // Update is called once per frame
    void Update () {
		
	}
}
