using UnityEngine;

/// <summary>
/// Has no behaviour; attaching it has no effect.
/// </summary>
public class Level_Color_Controller : MonoBehaviour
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
