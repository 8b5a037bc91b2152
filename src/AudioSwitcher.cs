/*
 * Exposes an inspector flag, isMenuSound; Start does nothing.
 */
using UnityEngine;

public class AudioSwitcher : MonoBehaviour
{
	public bool isMenuSound;

	private void Start()
	{
	}
}
