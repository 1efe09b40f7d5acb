using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Generate multiple offmeshlinks based on the numbers of children this has (should have even numbers of children).
/// Odd = start
/// Even = end
/// </summary>
[ExecuteInEditMode]
public class OffMeshLinkGenerator : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Destroy existing OffMeshLinks Components
        OffMeshLink link;
        // Existing links are removed first so each run does not add duplicates.
        while ((link = gameObject.GetComponent<OffMeshLink>()) != null)
            DestroyImmediate(link);

        int numOflinks = transform.childCount;

        // With an odd count no links are added, but the old links are already gone.
        if (numOflinks % 2 == 1)
        {
            Debug.Log("Odd number of start and end links");
        }
        else
        {
            numOflinks /= 2;

            // Iterate over the children and add a new link for each pair
            for (int i = 0; i < numOflinks; i++)
            {
                OffMeshLink newLink = gameObject.AddComponent<OffMeshLink>();
                // Children pair up in order: 0 to 1, 2 to 3. Six children give three links.
                newLink.startTransform = transform.GetChild(2 * i + 0);
                newLink.endTransform = transform.GetChild(2 * i + 1);
            }
        }

        // Runs once. Re-enable it to regenerate after editing the children.
        gameObject.GetComponent<OffMeshLinkGenerator>().enabled = false; // turn itself off after generating link/s
    }
}
