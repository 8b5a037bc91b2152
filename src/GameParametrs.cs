/*
 * Holds static global difficulty and sound, effect and play flags.
 */
using UnityEngine;

public class GameParametrs : MonoBehaviour 
{
	public static int DIFFICULT;

	public static bool ISSOUND = true;
	public static bool ISEFFECT = true;
	public static bool ISPLAY = true;
}
