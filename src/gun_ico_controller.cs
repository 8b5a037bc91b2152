/*
 * Implements a drag icon that follows the pointer to place a tower (type 0) or a bomb (type 1).
 * init sets the sprite, the collider radius and the scale of the range circle. Each Update moves
 * the icon to the pointer and tints the range circle red when placement is invalid. On mouse
 * release the item is created and paid for only if the tint is white, and then the icon
 * deactivates. Tower validity depends on money, overlap with existing towers' bound radii and
 * trigger contact with colliders tagged "level".
 */
using UnityEngine;
using System.Collections;

public class gun_ico_controller : MonoBehaviour
{
	private SpriteRenderer bSr;
	private SpriteRenderer bSr0;
	private Transform cashTransform;
	private bool onEnter = false;
	private string typeName;
	private Color wrongPosColor;
	private float rBoundTower;
	private int subType;
	private int type;
	private Transform gun;

	/// <summary>
	/// False for 0.1 s after each enable. A release during that window only hides the icon.
	/// </summary>
	private bool canCreate;

	private Animator levelColor;

	void OnEnable()
	{
		canCreate = false;
		StartCoroutine (WaitForCanCreate());
		if (levelColor != null) {
			levelColor.SetBool ("Show", true);
		}
	}

	void OnDisable()
	{
		if (levelColor != null) {
			levelColor.SetBool ("Show", false);
		}
	}

	private IEnumerator WaitForCanCreate()
	{
		yield return new WaitForSeconds (0.1f);
		canCreate = true;
	}

	public void init(int type, int subType, Sprite sprite)
	{
		this.type = type;
		this.subType = subType;
		cashTransform = transform;
		cashTransform.parent=(GameObject.Find("gun_ico")).transform;


		Transform bound = cashTransform.Find ("bound");
		Transform radius = cashTransform.Find ("radius");
		gun = cashTransform.Find ("tower");
		if (type == 0) {
			
			this.subType = subType;
			(gun.GetComponent<SpriteRenderer> ()).sprite = sprite;


			bSr = (radius.GetComponent<SpriteRenderer> ());
			bSr0 = (bound.GetComponent<SpriteRenderer> ());
			typeName = "tower";
			Bounds b = gun.GetComponent<SpriteRenderer> ().bounds;

			// Compares width with twice the pivot offset in units. Pivot 32 px at 100 ppu gives
			// 0.32, so a 0.8-wide sprite gets radius 0.8 - 0.32 = 0.48, which becomes 0.552 after
			// the 1.15 factor below.
			if (b.size.x > (2) * gun.GetComponent<SpriteRenderer> ().sprite.pivot.x/gun.GetComponent<SpriteRenderer> ().sprite.pixelsPerUnit) {

				GetComponent<CircleCollider2D> ().radius = (gun.GetComponent<SpriteRenderer> ().bounds.size.x - (gun.GetComponent<SpriteRenderer> ().sprite.pivot.x / gun.GetComponent<SpriteRenderer> ().sprite.pixelsPerUnit));
			} else {
				GetComponent<CircleCollider2D> ().radius = gun.GetComponent<SpriteRenderer> ().sprite.pivot.x / gun.GetComponent<SpriteRenderer> ().sprite.pixelsPerUnit;
			}
			GetComponent<CircleCollider2D> ().radius *= 1.15f;
			


			rBoundTower = GetComponent<CircleCollider2D> ().radius;

			// Scales the circle so its width becomes twice the radius: range 3 with a width of 1.5
			// gives scale 4.
			float scaleValue = level_loader.towerParametrs[subType][0].radius / bSr.bounds.size.x * 2;
			bSr.transform.localScale = new Vector3 (scaleValue, scaleValue, 1);
			scaleValue = GetComponent<CircleCollider2D> ().radius / bSr0.bounds.size.x * 2;
			bSr0.transform.localScale = new Vector3 (scaleValue, scaleValue, 1);
			wrongPosColor = new Color (1f, 0.1f, 0.1f);//error

			levelColor=GameObject.Find("level/sObj").GetComponent<Animator>();
		}
		if (type == 1) {
			(gun.GetComponent<SpriteRenderer> ()).sprite = sprite;
			bSr = (radius.GetComponent<SpriteRenderer> ());
			bound.gameObject.SetActive (false);
			float scaleValue = level_loader.bombParametrs [subType].radius / bSr.bounds.size.x * 2;
			bSr.transform.localScale = new Vector3 (scaleValue, scaleValue, 1);
			typeName = "bomb";
			wrongPosColor = new Color (1f, 0.1f, 0.1f);//error
		}
	}

	void Update()
	{
		// Subtracting the difference leaves the pointer's world point. Translate then moves the
		// icon 10 units along its own z, off the camera plane.
		cashTransform.position -= cashTransform.position - Camera.main.ScreenToWorldPoint (Input.mousePosition);
		cashTransform.Translate (0, 0, 10);

		if (canCreate) {

			if (type == 0) {
				gun_parametrs gp = level_loader.towerParametrs [subType] [0];
				if (gp.price > interface_controller.money) {
					bSr.color = wrongPosColor;
				} else {
					setColorTowerCollider ();
				}
				if (Input.GetMouseButtonUp (0)) {
					// On release, the bounds of every active tower in the three-level hierarchy
					// are hidden, whether or not a tower is placed.
					for (int i = 0; i < level_factory.towers.childCount; i++) {
						for (int j = 0; j < level_factory.towers.GetChild (i).childCount; j++) {
							for (int t = 0; t < level_factory.towers.GetChild (i).GetChild (j).childCount; t++) {
								if (level_factory.towers.GetChild (i).GetChild (j).GetChild (t).gameObject.activeSelf) {
									level_factory.towers.GetChild (i).GetChild (j).GetChild (t).GetComponent<tower_controller> ().visibleBound (false);
								}
							}
						}
					}
					if (bSr.color == Color.white) {
						level_factory.createTower (subType, 0, Quaternion.Euler (0, 0, 0), cashTransform.position, level_loader.towerParametrs [subType] [0].radius, level_loader.towerParametrs [subType] [0].damage, level_loader.towerParametrs [subType] [0].vFire, level_loader.towerParametrs [subType] [0].vBullet, level_loader.towerParametrs [subType] [0].price, 0, 0, 0, 0, level_loader.towerParametrs [subType] [0].kShip);
						interface_controller.setMoney (interface_controller.money - level_loader.towerParametrs [subType] [0].price);
					}
					onEnter = false;
					gameObject.SetActive (false);
				}
			}
			if (type == 1) {
				gun_parametrs bp = level_loader.bombParametrs [subType];
				// Bombs are also refused in the bottom 7% of the viewport.
				if ((bp.price > interface_controller.money)||(Camera.main.WorldToViewportPoint (cashTransform.position).y < 0.07f)) {
					bSr.color = wrongPosColor;
				} else {
					bSr.color = Color.white;
				}
				if (Input.GetMouseButtonUp (0)) {
					if (bSr.color == Color.white) {
						level_factory.createBomb (subType, cashTransform.position, 0, 0, level_loader.bombParametrs [subType].radius, level_loader.bombParametrs [subType].damage);
						interface_controller.setMoney (interface_controller.money - level_loader.bombParametrs [subType].price);
					}
					gameObject.SetActive (false);
				}
			}
		}
		else if (Input.GetMouseButtonUp(0)) {
			onEnter=false;

			if (type==0) {
				for(int i=0;i<level_factory.towers.childCount;i++)
				{
					for(int j=0;j<level_factory.towers.GetChild(i).childCount;j++)
					{
						for(int t=0;t<level_factory.towers.GetChild(i).GetChild(j).childCount;t++)
						{
							if (level_factory.towers.GetChild (i).GetChild (j).GetChild (t).gameObject.activeSelf) {
								level_factory.towers.GetChild (i).GetChild (j).GetChild (t).GetComponent<tower_controller> ().visibleBound (false);
							}
						}
					}
				}
			}
			gameObject.SetActive (false);
		}

	}

	private void setColorTowerCollider()
	{
		// While a level trigger is touching, this is skipped and the red tint set by the trigger
		// stays.
		if (onEnter == false) {
			for (int i = 0; i < level_factory.towers.childCount; i++) {
				for (int j = 0; j < level_factory.towers.GetChild (i).childCount; j++) {
					for (int t = 0; t < level_factory.towers.GetChild (i).GetChild (j).childCount; t++) {
						Transform objectTarget = level_factory.towers.GetChild (i).GetChild (j).GetChild (t);
						if (objectTarget.gameObject.activeSelf) {
							// Overlap uses the sum of both bound radii. Cheap per-axis checks
							// filter towers out before the exact distance test.
							float r = rBoundTower + objectTarget.GetComponent<tower_controller> ().getBoundR ();
							if (Mathf.Abs (cashTransform.position.x - objectTarget.position.x) < r) {
								if (Mathf.Abs (cashTransform.position.y - objectTarget.position.y) < r) {
									if (Vector2.Distance (new Vector2 (cashTransform.position.x, cashTransform.position.y), 
										   new Vector2 (objectTarget.position.x, objectTarget.position.y)) <= r) {
										bSr.color = wrongPosColor;
										return;
									}
								}
							}
						}
					}
				}
			}
			bSr.color = Color.white;
		}
	}


	void OnTriggerEnter2D(Collider2D some)
	{
		if (some.tag == "level") {
			bSr.color = wrongPosColor;
			onEnter = true;
		}
	}
	void OnTriggerExit2D(Collider2D some)
	{
		if (some.tag == "level") {
			// Leaves the tint red. Clearing onEnter lets the next Update recompute the tint.
			bSr.color = wrongPosColor;
			onEnter = false;
		}
	}
}
