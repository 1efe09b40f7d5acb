/*
 * Level type that declares no members beyond LevelParent.
 */
using UnityEngine;

public class Level10 : LevelParent
{
}
