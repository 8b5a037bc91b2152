using UnityEngine;

/// <summary>
/// Holds its own transform but does no work per frame.
/// </summary>
public class GunIcoChildController : MonoBehaviour
{
	private Transform cashTransform;


	// Use this for initialization
	void Start ()
	{
		cashTransform = transform;


	}

	void Update()
	{
	
	}

}
