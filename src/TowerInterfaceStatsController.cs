/*
 * Panel that hides itself on timers: after timeWaitClose seconds it sets the animator's "Close"
 * flag, and after another full wait plus timeLife seconds it deactivates. Init must run before
 * Refresh, because Init stores the inspector values that Refresh restores.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerInterfaceStatsController : MonoBehaviour 

{

	 public float timeWaitClose;
     public float timeLife;

	 private float timeLife0;
	 private float timeWaitClose0;

	 public Animator animator;

	 private  bool isInit = false;

	 public void Init() {
		
		if (!isInit)
		{
			isInit = true;

			timeLife0 = timeLife;
			timeWaitClose0 = timeWaitClose;
		}
	 }

	public void Refresh() {
		
		gameObject.SetActive (true);
		
		timeLife = timeLife0;
		timeWaitClose = timeWaitClose0;
	}

	// Update is called once per frame
	void Update () 
	{
		timeWaitClose-=Time.deltaTime;

		if (timeWaitClose < 0f)
		{
			// The first expiry only starts closing and restarts the wait; once "Close" is set,
			// later frames past the wait count timeLife down instead.
			if(animator.GetBool("Close") ==  false)
			{
				animator.SetBool("Close",true);
				timeWaitClose = timeWaitClose0;
			}
			else{
	
				timeLife-=Time.deltaTime;
				if (timeLife < 0f)
				{
					gameObject.SetActive(false);	
					timeLife = timeLife0;
				}
			}
		}
	}
}
