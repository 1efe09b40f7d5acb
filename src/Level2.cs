/*
 * Places BlueAudi and WhiteSedan on the fourth and fifth children of the current level's holder
 * and makes BrownSedan active; Update does nothing.
 */
using UnityEngine;

public class Level2 : LevelParent
{
    GameObject levelSpecificHolder;

    // Start is called before the first frame update
    void Start()
    {
        int level = StaticClasses.LevelScene;
        levelSpecificHolder = GameObject.Find("Level" + level);

        Transform carPos = levelSpecificHolder.transform.GetChild(3);

        GameObject car0 = GameObject.Find("BlueAudi");
        car0.transform.position = carPos.position;
        car0.transform.rotation = carPos.rotation;

        GameObject removeCarParent = GameObject.Find("BrownSedan");
        // GameObject.Find sees only active objects, so BrownSedan must already be active for this
        // lookup to find it.
        removeCarParent.SetActive(true);

        Transform carPos4 = levelSpecificHolder.transform.GetChild(4);

        GameObject car04 = GameObject.Find("WhiteSedan");
        car04.transform.position = carPos4.position;
        car04.transform.rotation = carPos4.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
