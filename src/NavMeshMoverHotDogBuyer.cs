/*
 * Drives a customer through its destinations every seven seconds after a seven-second idle start,
 * and plays idle while it heads to the last destination.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NavMeshMoverHotDogBuyer : NavMeshMover {

    private IEnumerator SetDestinationCoroutine()
    {
        animation.Stop();
        animation.clip = animation.GetClip("idle");
        animation.Play();

        yield return new WaitForSeconds(7f);

        while (true)
        {
            if (!agent.hasPath)
            {
                agent.SetDestination(destinations[targetIndex].position);
                targetIndex++;
                if (targetIndex == destinations.Length)
                    targetIndex = 0;
            }
            else
            {
                // The index wraps to 0 right after the last destination is set, so here the agent
                // is heading there; with 3 destinations, setting index 2 leaves 0.
                if(targetIndex == 0)
                {
                    animation.Stop();
                    animation.clip = animation.GetClip("idle");
                    animation.Play();
                }
            }
            yield return new WaitForSeconds(7f);
        }
    }


}
