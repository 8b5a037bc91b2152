/*
 * Upgrade panel with damage and speed buttons. Call opens it and enables both buttons;
 * UpdateByStars disables them, plays the close animation and restarts the timeLife countdown,
 * after which Update hides the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TowerInterfaceUpdateController : MonoBehaviour{

	 public Button damage;
	 public Button speed;

     public Animator animator;

	private bool isOpen;
	private bool isInit;


	 public float timeLife;
	 private float timeLife0;

	 /// <summary>
	 /// Stores the inspector timeLife once so Refresh can restore it after each countdown.
	 /// </summary>
	 public void Init() {
		 if (!isInit)
		 {
			isInit = true;
			timeLife0 = timeLife;
		 }
	 }

	 public void Refresh() {
		timeLife = timeLife0;
	 }

	// Update is called once per frame
	void Update () 
	{
		// The countdown runs only while the panel is not open, so an open panel never hides
		// itself.
		if (isOpen == false)
		{
			timeLife-=Time.deltaTime;
			if (timeLife < 0f)
			{
				gameObject.SetActive(false);	
				timeLife = timeLife0;
			}
		}
	}

	public void Call()
	{
		Init ();

		if (!isOpen){
			gameObject.SetActive (false);
			gameObject.SetActive (true);
			isOpen = true;
		}

		damage.enabled = true;
		speed.enabled = true;
	}

	public void UpdateByStars(int id) {

		isOpen = false;

		damage.enabled = false;
		speed.enabled = false;

		animator.SetBool("Close", true);

		Refresh ();

	}
}
