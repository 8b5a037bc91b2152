/*
 * Keeps its game object alive across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioInterfaceController : MonoBehaviour
{
	private AsyncOperation chooseScene;

	private void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
}
