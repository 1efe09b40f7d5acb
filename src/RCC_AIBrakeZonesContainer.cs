using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zones Container")]
public class RCC_AIBrakeZonesContainer : MonoBehaviour {

    public List<Transform> brakeZones = new List<Transform>();
    private void OnDrawGizmos()
    {
        for (int i = 0; i < brakeZones.Count; i++)
        {
            // The matrix makes the cube follow the zone's position, rotation and scale.
            Gizmos.matrix = brakeZones[i].transform.localToWorldMatrix;
            Gizmos.color = new Color(1f, 0f, 0f, 0.25f);
            // Every listed zone needs a BoxCollider, otherwise the call fails.
            Vector3 gizmoSize = brakeZones[i].GetComponent<BoxCollider>().size;               //Getting the size of the box just changed on inspector
            Gizmos.DrawCube(Vector3.zero, gizmoSize); //Draw a cube with given size
        }
    }
}
