using UnityEngine;

/// <summary>
/// Its methods are empty; behaviour comes only from LevelParent.
/// </summary>
public class Level12 : LevelParent
{
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
