/*
 * Drives a drag-to-place icon for towers (type 0), bombs (1), air strikes (2) and bomb-help
 * strikes (3). One of the two Init overloads parents the icon, sizes its range and footprint
 * sprites from level_loader parameters and caches the scene animators; after that, Update moves it
 * to the cursor every frame. OnEnable starts a 0.1 s delay before placement is allowed, shows the
 * level net or lesson target and sets the static isSomeIcoActive flag, and OnDisable undoes these.
 * For towers, the trigger callbacks on level colliders and SetColorTowerCollider's spacing test
 * decide whether the spot is free. The radius sprite's colour, white or wrongPosColor, is the flag
 * read on mouse release to build and charge, after which the icon disables itself.
 */
using System.Collections;
using UnityEngine;

public class GunIcoController2_0 : MonoBehaviour
{
	/// <summary>
	/// Snap range in world units: while the cursor stays within this distance of lastOkPosition, a
	/// blocked tower preview stays pinned at that spot instead of jumping back onto the icon.
	/// </summary>
	private float maxDistToOkPosition = 30f;

	public SpriteRenderer radiusSr;

	public SpriteRenderer boundSr;

	public SpriteRenderer unRadiusSr;

	private Transform cashTransform;

	private bool onEnter;

	private bool needMoney;

	private bool onEnterTower;

	public Color wrongPosColor;

	/// <summary>
	/// Radius of this icon's CircleCollider2D after Init scales it; SetColorTowerCollider adds each
	/// placed tower's getBoundR to it to get the minimum spacing between centres.
	/// </summary>
	private float rBoundTower;

	private int subType;

	private int type;

	/// <summary>
	/// Upward lift of a tower preview relative to the cursor, given for an orthographic size of 260
	/// and scaled in proportion, so at size 520 it becomes 170 world units.
	/// </summary>
	private float additionalHeight = 85f;

	private float baseOrtographicSize = 260f;

	private float displayPartOfHeightToChangeAdditional = 0.2f;

	public Transform gun;

	/// <summary>
	/// False for the first 0.1 s after each enable; until WaitForCanCreate sets it, a release
	/// closes the icon without building anything.
	/// </summary>
	private bool canCreate;

	private Animator levelNet;

	private Animator interfaceAnimation;

	private Animator moneyColorAnimator;

	private Animator levelNetLesson;

	/// <summary>
	/// Last cursor position where the tower fit; the tower is built here, not at the cursor. (0, 0,
	/// -100) marks it as unset.
	/// </summary>
	private Vector3 lastOkPosition;

	/// <summary>
	/// Static, so all icons share it; any icon's OnDisable clears it, even if another icon is still
	/// enabled.
	/// </summary>
	public static bool isSomeIcoActive;

	private button_gun_script button_gun;

	private PolygonCollider2D lessonPolygonCollider2D;

	private PolygonCollider2D normalPolygonCollider2D;

	private bool isLesson;

	private GameObject handAdviceSetupTower;

	private void OnEnable()
	{
		if (PrefManager.HasPref(PrefManager.AdviceGameTowerSetup))
		{
			isLesson = false;
		}
		else
		{
			// In the lesson the hand hint is hidden while the icon is open and shown again on
			// close. handAdviceSetupTower is set only by the tower path of Init when TargetLesson
			// exists; the other icons have no hint to hide.
			isLesson = true;
			if (handAdviceSetupTower != null)
			{
				handAdviceSetupTower.SetActive(false);
			}
		}
		// Each enable resets placement state, so a spot from a previous drag is never reused.
		canCreate = false;
		lastOkPosition = new Vector3(0f, 0f, -100f);
		StartCoroutine(WaitForCanCreate());
		if (!isLesson)
		{
			if (levelNet != null)
			{
				if (normalPolygonCollider2D == null)
				{
					// Of the two polygon colliders on level/sObj, index 0 is active outside the
					// lesson and index 1 during it; the swap selects which shape is present while
					// placing.
					GameObject.Find("level/sObj").GetComponents<PolygonCollider2D>()[0].enabled = true;
					GameObject.Find("level/sObj").GetComponents<PolygonCollider2D>()[1].enabled = false;
				}
				levelNet.SetBool("Show", true);
			}
		}
		else if (levelNetLesson != null)
		{
			GameObject.Find("level/sObj").GetComponents<PolygonCollider2D>()[0].enabled = false;
			GameObject.Find("level/sObj").GetComponents<PolygonCollider2D>()[1].enabled = true;
			levelNetLesson.SetBool("Show", true);
		}
		if (interfaceAnimation != null)
		{
			// Hides the tower panel while the icon is out; OnDisable sets it back.
			interfaceAnimation.SetBool("showTower", false);
		}
		isSomeIcoActive = true;
	}

	private void OnDisable()
	{
		// isLesson was fixed in OnEnable, so this hides the same net animator that was shown.
		if (!isLesson)
		{
			if (levelNet != null)
			{
				levelNet.SetBool("Show", false);
			}
		}
		else if (levelNetLesson != null)
		{
			levelNetLesson.SetBool("Show", false);
			handAdviceSetupTower.SetActive(true);
		}
		if (interfaceAnimation != null)
		{
			interfaceAnimation.SetBool("showTower", true);
		}
		if (moneyColorAnimator != null)
		{
			// Clears the money warning that Update may have turned on for an unaffordable item.
			moneyColorAnimator.SetBool("show", false);
		}
		isSomeIcoActive = false;
	}

	/// <summary>
	/// needMoney and onEnterTower start true, so nothing counts as valid until Update has rechecked
	/// money and overlap.
	/// </summary>
	private IEnumerator WaitForCanCreate()
	{
		radiusSr.color = wrongPosColor;
		yield return new WaitForSeconds(0.1f);
		canCreate = true;
		needMoney = true;
		onEnterTower = true;
	}

	/// <summary>
	/// Must run before the first Update, which reads cashTransform. This overload leaves button_gun
	/// unset, yet the type 2 and type 3 release handlers call it.
	/// </summary>
	public void Init(int type, int subType, Sprite sprite)
	{
		this.type = type;
		this.subType = subType;
		cashTransform = transform;
		interfaceAnimation = GameObject.Find("Interface Camera/Canvas").GetComponent<Animator>();
		moneyColorAnimator = GameObject.Find("Interface Camera/Canvas/Panel_up/Stats_bg/Money/Num").GetComponent<Animator>();
		if (type == 0)
		{
			cashTransform.parent = GameObject.Find("gun_ico").transform;
			this.subType = subType;
			gun.GetComponent<SpriteRenderer>().sprite = sprite;
			// Takes the longer horizontal distance from the sprite pivot to an edge. Width 2 with
			// the pivot 0.5 units in gives 2 > 1, so radius 1.5; with the pivot 1.2 units in,
			// radius 1.2. Measured before the gun's scale is set.
			if (gun.GetComponent<SpriteRenderer>().bounds.size.x > 2f * gun.GetComponent<SpriteRenderer>().sprite.pivot.x / gun.GetComponent<SpriteRenderer>().sprite.pixelsPerUnit)
			{
				GetComponent<CircleCollider2D>().radius = gun.GetComponent<SpriteRenderer>().bounds.size.x - gun.GetComponent<SpriteRenderer>().sprite.pivot.x / gun.GetComponent<SpriteRenderer>().sprite.pixelsPerUnit;
			}
			else
			{
				GetComponent<CircleCollider2D>().radius = gun.GetComponent<SpriteRenderer>().sprite.pivot.x / gun.GetComponent<SpriteRenderer>().sprite.pixelsPerUnit;
			}
			gun.transform.localScale = tower_controller.TOWER_SCALE_VECTOR;
			// Scales the collider by the same x factor as the gun sprite, so the footprint matches
			// the drawn tower.
			GetComponent<CircleCollider2D>().radius *= tower_controller.TOWER_SCALE_VECTOR.x;
			rBoundTower = GetComponent<CircleCollider2D>().radius;
			// Makes the range sprite's width twice the level-0 tower radius, times the tower
			// scale: radius 150 over a 100-unit sprite gives scale 3. It uses current bounds, so
			// radiusSr must still be unscaled here.
			float scale = level_loader.towerParametrs[subType][0].radius / radiusSr.bounds.size.x * 2f * tower_controller.TOWER_SCALE_VECTOR.x;
			radiusSr.transform.localScale = new Vector3(scale, scale, 1f);
			// The footprint ring is drawn 5% wider than the collider.
			scale = 1.05f * GetComponent<CircleCollider2D>().radius / boundSr.bounds.size.x * 2f;
			boundSr.transform.localScale = new Vector3(scale, scale, 1f);
			if (subType == 7)
			{
				unRadiusSr.gameObject.SetActive(true);
				// Extra ring for subType 7, sized from tower7_controller.unRadiusValue by the same
				// diameter formula times a fixed 408/290 factor.
				scale = tower7_controller.unRadiusValue / unRadiusSr.bounds.size.x * 2f * tower_controller.TOWER_SCALE_VECTOR.x * 408f / 290f;
				unRadiusSr.transform.localScale = new Vector3(scale, scale, 1f);
			}
			levelNet = GameObject.Find("level/sObj/net").GetComponent<Animator>();
			// Without TargetLesson, levelNetLesson stays null and OnEnable and OnDisable skip the
			// lesson net.
			GameObject targetLesson = GameObject.Find("level/sObj/TargetLesson");
			if (targetLesson != null)
			{
				levelNetLesson = targetLesson.GetComponent<Animator>();
				handAdviceSetupTower = GameObject.Find("Interface Camera/Canvas/Panel_down/Gun_buttons/Tower_Button_0/Hand");
			}
		}
		if (type == 1)
		{
			cashTransform.parent = GameObject.Find("gun_ico").transform;
			gun.GetComponent<SpriteRenderer>().sprite = sprite;
			// Bombs get only a range ring; Update runs no overlap test for them.
			boundSr.gameObject.SetActive(false);
			float scale = level_loader.bombParametrs[subType].radius / radiusSr.bounds.size.x * 2f;
			radiusSr.transform.localScale = new Vector3(scale, scale, 1f);
		}
		if (type == 2)
		{
			cashTransform.parent = GameObject.Find("aim_air_ico").transform;
			float scale = level_loader.planeParametrs[subType].radius / radiusSr.bounds.size.x * 2f;
			radiusSr.transform.localScale = new Vector3(scale, scale, 1f);
		}
		if (type == 3)
		{
			cashTransform.parent = GameObject.Find("aim_bomb_help_ico").transform;
			float scale = level_loader.bombHelpParametrs[subType].radius / radiusSr.bounds.size.x * 2f;
			radiusSr.transform.localScale = new Vector3(scale, scale, 1f);
		}
	}

	/// <summary>
	/// Matches the other overload, except that it stores button_gun and sizes towers differently.
	/// The collider grows by 10% instead of by TOWER_SCALE_VECTOR, neither sprite gets tower scale
	/// or the 5% margin, and there is no subType 7 ring.
	/// </summary>
	public void Init(int type, int subType, Sprite sprite, button_gun_script button_gun)
	{
		this.type = type;
		this.subType = subType;
		this.button_gun = button_gun;
		cashTransform = transform;
		moneyColorAnimator = GameObject.Find("Interface Camera/Canvas/Panel_up/Stats_bg/Money/Num").GetComponent<Animator>();
		interfaceAnimation = GameObject.Find("Interface Camera/Canvas").GetComponent<Animator>();
		if (type == 0)
		{
			cashTransform.parent = GameObject.Find("gun_ico").transform;
			this.subType = subType;
			gun.GetComponent<SpriteRenderer>().sprite = sprite;
			if (gun.GetComponent<SpriteRenderer>().bounds.size.x > 2f * gun.GetComponent<SpriteRenderer>().sprite.pivot.x / gun.GetComponent<SpriteRenderer>().sprite.pixelsPerUnit)
			{
				GetComponent<CircleCollider2D>().radius = gun.GetComponent<SpriteRenderer>().bounds.size.x - gun.GetComponent<SpriteRenderer>().sprite.pivot.x / gun.GetComponent<SpriteRenderer>().sprite.pixelsPerUnit;
			}
			else
			{
				GetComponent<CircleCollider2D>().radius = gun.GetComponent<SpriteRenderer>().sprite.pivot.x / gun.GetComponent<SpriteRenderer>().sprite.pixelsPerUnit;
			}
			GetComponent<CircleCollider2D>().radius *= 1.1f;
			rBoundTower = GetComponent<CircleCollider2D>().radius;
			float scale = level_loader.towerParametrs[subType][0].radius / radiusSr.bounds.size.x * 2f;
			radiusSr.transform.localScale = new Vector3(scale, scale, 1f);
			scale = GetComponent<CircleCollider2D>().radius / boundSr.bounds.size.x * 2f;
			boundSr.transform.localScale = new Vector3(scale, scale, 1f);
			levelNet = GameObject.Find("level/sObj/net").GetComponent<Animator>();
			GameObject targetLesson = GameObject.Find("level/sObj/TargetLesson");
			if (targetLesson != null)
			{
				levelNetLesson = targetLesson.GetComponent<Animator>();
				handAdviceSetupTower = GameObject.Find("Interface Camera/Canvas/Panel_down/Gun_buttons/Tower_Button_0/Hand");
			}
		}
		if (type == 1)
		{
			cashTransform.parent = GameObject.Find("gun_ico").transform;
			gun.GetComponent<SpriteRenderer>().sprite = sprite;
			boundSr.gameObject.SetActive(false);
			float scale = level_loader.bombParametrs[subType].radius / radiusSr.bounds.size.x * 2f;
			radiusSr.transform.localScale = new Vector3(scale, scale, 1f);
		}
		if (type == 2)
		{
			cashTransform.parent = GameObject.Find("aim_air_ico").transform;
			float scale = level_loader.planeParametrs[subType].radius / radiusSr.bounds.size.x * 2f;
			radiusSr.transform.localScale = new Vector3(scale, scale, 1f);
		}
		if (type == 3)
		{
			cashTransform.parent = GameObject.Find("aim_bomb_help_ico").transform;
			float scale = level_loader.bombHelpParametrs[subType].radius / radiusSr.bounds.size.x * 2f;
			radiusSr.transform.localScale = new Vector3(scale, scale, 1f);
		}
	}

	private void Update()
	{
		// Subtracting (position − cursor world point) sets the position exactly to the cursor
		// point; the Translate calls below then add the lift and the z shift.
		cashTransform.position -= cashTransform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if (type == 0)
		{
			// Viewport y is taken before the lift. In the lower fifth, the lift ramps from a third
			// of additionalHeight to its full value. At size 260 and y 0.1: 0.1/0.2·2·85/3 + 85/3
			// ≈ 56.7; y 0 gives 28.3 and y 0.2 gives 85, so the two branches meet. Each branch
			// also moves the icon 10 units along its own z axis.
			if (Camera.main.WorldToViewportPoint(cashTransform.position).y >= displayPartOfHeightToChangeAdditional)
			{
				cashTransform.Translate(0f, additionalHeight * Camera.main.orthographicSize / baseOrtographicSize, 10f);
			}
			else
			{
				cashTransform.Translate(0f, (Camera.main.WorldToViewportPoint(cashTransform.position).y / displayPartOfHeightToChangeAdditional * 2f * additionalHeight / 3f + additionalHeight / 3f) * Camera.main.orthographicSize / baseOrtographicSize, 10f);
			}
		}
		else
		{
			cashTransform.Translate(0f, 0f, 10f);
		}
		if (canCreate)
		{
			if (type == 0)
			{
				// Money is read again each frame, so income during a drag can turn the ring white.
				if (level_loader.towerParametrs[subType][0].price > interface_controller.money)
				{
					needMoney = true;
					moneyColorAnimator.SetBool("show", true);
				}
				else
				{
					needMoney = false;
					moneyColorAnimator.SetBool("show", false);
				}
				// Must run before the distance check, because it refreshes the onEnterTower flag
				// that test reads.
				SetColorTowerCollider();
				// A free spot moves the preview and becomes the anchor, while a blocked one leaves
				// the preview at lastOkPosition. The colour here follows money alone, so releasing
				// over a blocked spot builds at the pinned spot.
				if (Vector3.Distance(cashTransform.position, lastOkPosition) <= maxDistToOkPosition)
				{
					if (!onEnter && !onEnterTower)
					{
						gun.parent.position = cashTransform.position;
						lastOkPosition = cashTransform.position;
					}
					else
					{
						gun.parent.position = lastOkPosition;
					}
					if (!needMoney)
					{
						radiusSr.color = Color.white;
					}
					else
					{
						radiusSr.color = wrongPosColor;
					}
				}
				else
				{
					// The cursor has left the 30-unit range. The preview returns onto the icon and
					// the anchor resets; a free current spot becomes the new anchor at once,
					// otherwise the ring stays wrongPosColor.
					radiusSr.color = wrongPosColor;
					gun.parent.localPosition = Vector3.zero;
					lastOkPosition = new Vector3(0f, 0f, -100f);
					if (!onEnter && !onEnterTower)
					{
						lastOkPosition = cashTransform.position;
						if (!needMoney)
						{
							radiusSr.color = Color.white;
						}
						else
						{
							radiusSr.color = wrongPosColor;
						}
					}
				}
				// On release, bounds of all active towers under level_factory.towers, three levels
				// deep, are hidden first, whether or not a tower is built.
				if (Input.GetMouseButtonUp(0))
				{
					for (int i = 0; i < level_factory.towers.childCount; i++)
					{
						for (int j = 0; j < level_factory.towers.GetChild(i).childCount; j++)
						{
							for (int k = 0; k < level_factory.towers.GetChild(i).GetChild(j).childCount; k++)
							{
								if (level_factory.towers.GetChild(i).GetChild(j).GetChild(k)
									.gameObject.activeSelf)
								{
									level_factory.towers.GetChild(i).GetChild(j)
										.GetChild(k)
										.GetComponent<tower_controller>()
										.visibleBound(false);
								}
							}
						}
					}
					// White means the checks passed this frame. Setting the advice pref turns
					// lesson mode off for later enables, and the price is deducted after creation.
					if (radiusSr.color == Color.white)
					{
						level_factory.createTower(subType, 0, Quaternion.Euler(0f, 0f, 0f), lastOkPosition, level_loader.towerParametrs[subType][0].radius, level_loader.towerParametrs[subType][0].damage, level_loader.towerParametrs[subType][0].vFire, level_loader.towerParametrs[subType][0].vBullet, level_loader.towerParametrs[subType][0].price, 0, 0, 0, 0f, level_loader.towerParametrs[subType][0].kShip);
						PrefManager.SetPref(PrefManager.AdviceGameTowerSetup, 1);
						interface_controller.setMoney(interface_controller.money - level_loader.towerParametrs[subType][0].price);
					}
					onEnter = false;
					gameObject.SetActive(false);
				}
			}
			if (type == 1)
			{
				// Valid only if affordable and inside a 2% viewport margin: at viewport x 0.99,
				// the ring turns wrongPosColor even with enough money.
				if (level_loader.bombParametrs[subType].price <= interface_controller.money && !(Camera.main.WorldToViewportPoint(cashTransform.position).y < 0.02f) && !(Camera.main.WorldToViewportPoint(cashTransform.position).y > 0.98f) && !(Camera.main.WorldToViewportPoint(cashTransform.position).x < 0.02f) && !(Camera.main.WorldToViewportPoint(cashTransform.position).x > 0.98f))
				{
					radiusSr.color = Color.white;
				}
				else
				{
					radiusSr.color = wrongPosColor;
					if (level_loader.bombParametrs[subType].price > interface_controller.money)
					{
						moneyColorAnimator.SetBool("show", true);
					}
				}
				if (Input.GetMouseButtonUp(0))
				{
					if (radiusSr.color == Color.white)
					{
						level_factory.createBomb(subType, cashTransform.position, 0f, 0f, level_loader.bombParametrs[subType].radius, level_loader.bombParametrs[subType].damage);
						interface_controller.setMoney(interface_controller.money - level_loader.bombParametrs[subType].price);
					}
					gameObject.SetActive(false);
				}
			}
			if (type == 2)
			{
				if (level_loader.planeParametrs[subType].price <= interface_controller.money && !(Camera.main.WorldToViewportPoint(cashTransform.position).y < 0.02f) && !(Camera.main.WorldToViewportPoint(cashTransform.position).y > 0.98f) && !(Camera.main.WorldToViewportPoint(cashTransform.position).x < 0.02f) && !(Camera.main.WorldToViewportPoint(cashTransform.position).x > 0.98f))
				{
					radiusSr.color = Color.white;
				}
				else
				{
					radiusSr.color = wrongPosColor;
					if (level_loader.planeParametrs[subType].price > interface_controller.money)
					{
						moneyColorAnimator.SetBool("show", true);
					}
					else
					{
						moneyColorAnimator.SetBool("show", false);
					}
				}
				if (Input.GetMouseButtonUp(0))
				{
					if (radiusSr.color == Color.white)
					{
						level_factory.createAirAim(cashTransform.position);
						// Starts the button's reload after placing; button_gun is set only by the
						// four-argument Init.
						button_gun.StartReload();
						interface_controller.setMoney(interface_controller.money - level_loader.planeParametrs[subType].price);
					}
					gameObject.SetActive(false);
				}
			}
			// Ends the frame for types 0–2, so the block below runs only for type 3.
			if (type != 3)
			{
				return;
			}
			if (level_loader.bombHelpParametrs[subType].price <= interface_controller.money && !(Camera.main.WorldToViewportPoint(cashTransform.position).y < 0.02f) && !(Camera.main.WorldToViewportPoint(cashTransform.position).y > 0.98f) && !(Camera.main.WorldToViewportPoint(cashTransform.position).x < 0.02f) && !(Camera.main.WorldToViewportPoint(cashTransform.position).x > 0.98f))
			{
				radiusSr.color = Color.white;
			}
			else
			{
				radiusSr.color = wrongPosColor;
				if (level_loader.bombHelpParametrs[subType].price > interface_controller.money)
				{
					moneyColorAnimator.SetBool("show", true);
				}
				else
				{
					moneyColorAnimator.SetBool("show", false);
				}
			}
			if (Input.GetMouseButtonUp(0))
			{
				if (radiusSr.color == Color.white)
				{
					level_factory.createBombHelpAim(cashTransform.position);
					button_gun.StartReload();
					interface_controller.setMoney(interface_controller.money - level_loader.bombHelpParametrs[subType].price);
				}
				gameObject.SetActive(false);
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			onEnter = false;
			if (type == 0)
			{
				for (int i = 0; i < level_factory.towers.childCount; i++)
				{
					for (int j = 0; j < level_factory.towers.GetChild(i).childCount; j++)
					{
						for (int k = 0; k < level_factory.towers.GetChild(i).GetChild(j).childCount; k++)
						{
							if (level_factory.towers.GetChild(i).GetChild(j).GetChild(k)
								.gameObject.activeSelf)
							{
								level_factory.towers.GetChild(i).GetChild(j)
									.GetChild(k)
									.GetComponent<tower_controller>()
									.visibleBound(false);
							}
						}
					}
				}
			}
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Sets onEnterTower, not a colour, by testing every active tower. While onEnter is true it
	/// returns early and keeps the old value, since placement is blocked anyway.
	/// </summary>
	private void SetColorTowerCollider()
	{
		if (onEnter)
		{
			return;
		}
		for (int i = 0; i < level_factory.towers.childCount; i++)
		{
			for (int j = 0; j < level_factory.towers.GetChild(i).childCount; j++)
			{
				for (int k = 0; k < level_factory.towers.GetChild(i).GetChild(j).childCount; k++)
				{
					Transform child = level_factory.towers.GetChild(i).GetChild(j).GetChild(k);
					if (child.gameObject.activeSelf)
					{
						float minDistance = rBoundTower + child.GetComponent<tower_controller>().getBoundR();
						// Runs a cheap per-axis test first, then the exact xy distance. With
						// rBoundTower 20 and a tower bound of 25 the limit is 45; an offset of
						// (30, 30) passes both tests at distance 42.4, so the spot counts as
						// taken.
						if (Mathf.Abs(cashTransform.position.x - child.position.x) < minDistance && Mathf.Abs(cashTransform.position.y - child.position.y) < minDistance && Vector2.Distance(new Vector2(cashTransform.position.x, cashTransform.position.y), new Vector2(child.position.x, child.position.y)) <= minDistance)
						{
							onEnterTower = true;
							return;
						}
					}
				}
			}
		}
		// No active tower is close enough, so the spot is free of towers.
		onEnterTower = false;
	}

	private void OnTriggerEnter2D(Collider2D some)
	{
		// Only colliders tagged "level" block placement; Update also clears onEnter on every tower
		// release.
		if (some.tag == "level")
		{
			onEnter = true;
		}
	}

	private void OnTriggerExit2D(Collider2D some)
	{
		if (some.tag == "level")
		{
			onEnter = false;
		}
	}
}
