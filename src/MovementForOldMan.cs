/*
 * Runs the same waypoint walk as AnimationMovements, with two differences. The walk begins only
 * after a five second pause, and a reset always starts from the array's first waypoint. The
 * coroutine keeps the inherited flow: walk to each waypoint, idle eight seconds, reverse the route
 * and go again. It shares targetIndex and waypoints with the base class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class MovementForOldMan : AnimationMovements {

    IEnumerator MoveTowardsCoroutine()
    {

        // Nothing moves for five seconds each time this coroutine is started or restarted.
        yield return new WaitForSeconds(5.0f);

        animation.clip = animation.GetClip("walk");
        animation.Play();
        while (true)
        {
            for (int i = targetIndex; i < waypoints.Length; ++i)
            {
                targetIndex = i;

                Vector3 projPosition = new Vector3(transform.position.x, 0, transform.position.z);
                Vector3 projTarget = new Vector3(waypoints[i].position.x, 0, waypoints[i].position.z);

                transform.LookAt(new Vector3(waypoints[i].position.x, transform.position.y, waypoints[i].position.z));

                while (Vector3.Distance(projPosition, projTarget) > .1f)
                {

                    Vector3 direction = waypoints[i].position - transform.position;
                    direction.y = 0;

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

            Transform[] waypointsCopy = new Transform[waypoints.Length];
            waypoints.CopyTo(waypointsCopy, 0);
            for (int i = 0; i < waypoints.Length; ++i)
            {
                waypoints[i] = waypointsCopy[waypoints.Length - i - 1];
            }

            // After the reversal, index 0 is the waypoint just reached, so the next pass finds its
            // first target already met and walks on toward the following one.
            targetIndex = 0;

        }
    }

    public override void Reset()
    {
        StopCoroutine("MoveTowardsCoroutine");
        // Unlike the base Reset, this restart always places the character on the first array
        // entry, which after reversals may be either end of the route.
        targetIndex = 0;
        transform.position = waypoints[targetIndex].transform.position;
        StartCoroutine("MoveTowardsCoroutine");
    }
}
