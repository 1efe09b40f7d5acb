/*
 * Places this level's cars: Start finds the holder named "Level" plus StaticClasses.LevelScene,
 * moves BlueAudi and WhiteSedan onto the poses of the holder's fourth and fifth children, and
 * deactivates BrownSedan.
 */
using UnityEngine;

public class Level1 : LevelParent
{
    private GameObject levelSpecificHolder;

	// Use this for initialization
	void Start ()
    {
        // For example, level 14 loaded through LoadByIndex sets LevelScene to 2, so the holder
        // searched for is "Level2".
        int specificTrafficIndex = StaticClasses.LevelScene;

        levelSpecificHolder = GameObject.Find("Level" + specificTrafficIndex);

        Transform audiPosition = levelSpecificHolder.transform.GetChild(3);

        GameObject tempAudi = GameObject.Find("BlueAudi");

        tempAudi.transform.position = audiPosition.position;
        tempAudi.transform.rotation = audiPosition.rotation;

        // deactivating the first car here
        GameObject.Find("BrownSedan").SetActive(false);

        Transform sedanPosition = levelSpecificHolder.transform.GetChild(4);

        GameObject tempSedan = GameObject.Find("WhiteSedan");

        tempSedan.transform.position = sedanPosition.position;
        tempSedan.transform.rotation = sedanPosition.rotation;
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
