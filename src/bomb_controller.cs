using UnityEngine;

public class bomb_controller : MonoBehaviour
{
	//cached transform
	protected Transform cashTransform;

	//animator of the bomb on scene
	public Animator cashAnimator;

	//transform of the target currently checked for damage
	private Transform currentMDTransform;

	//distance of explosion and radius for multi damage
	protected float r;

	//damage of explosion
	protected float damage;

	//velocity
	protected float v;

	//function starting at great dropping of the bomb to set position, velocity and damage of concrete bomb
	public virtual void setParameters(Vector3 pos, float ang, float v, float r, float damage)
	{
		this.r = r;
		this.v = v;
		this.damage = damage;
		// Z is fixed at -2 so the bomb draws in front of the level.
		cashTransform.position = new Vector3(pos.x, pos.y, -2f);
		cashTransform.rotation = Quaternion.Euler(0f, 0f, ang);
		gameObject.SetActive(true);
	}

	public virtual void init(int type)
	{
		cashTransform = transform;
		// Bombs are grouped under a child of level_factory.bombs chosen by type; that child must
		// exist.
		cashTransform.parent = level_factory.bombs.GetChild(type);
		// Starts at 1, so the first bang group gets no extra demand; every other group is raised
		// by one per bomb created.
		for (int i = 1; i < level_factory.bangs.childCount; i++)
		{
			level_loader.needBangs[i] += 1f;
		}
	}

	//function for multidiversion, which set damage on the tank, collided with rocket
	protected virtual void fire(Transform tank)
	{
	}

	public virtual void bang()
	{
	}

	//function for applying damage to tanks and ships inside the radius
	protected void multiDamage(Vector3 pos, float r, float damage)
	{
		// Comparing squared distances avoids a square root per target.
		float r2 = r * r;
		// Loops run backwards so a target that fire removes from the list does not shift the ones
		// still to check.
		for (int i = tank_controller.currentTanks.Count - 1; i >= 0; i--)
		{
			currentMDTransform = tank_controller.currentTanks[i];
			// A cheap box test on X and Y rejects far targets before the squared distance; targets
			// exactly at distance r are not hit.
			if (!(Mathf.Abs(currentMDTransform.position.x - cashTransform.position.x) < r) || !(Mathf.Abs(currentMDTransform.position.y - cashTransform.position.y) < r))
			{
				continue;
			}
			float sqrDistance = (cashTransform.position - currentMDTransform.position).sqrMagnitude;
			if (sqrDistance < r2)
			{
				fire(currentMDTransform);
			}
		}
		for (int j = ship_controller.currentShips.Count - 1; j >= 0; j--)
		{
			currentMDTransform = ship_controller.currentShips[j];
			if (!(Mathf.Abs(currentMDTransform.position.x - cashTransform.position.x) < r) || !(Mathf.Abs(currentMDTransform.position.y - cashTransform.position.y) < r))
			{
				continue;
			}
			float sqrDistance = (cashTransform.position - currentMDTransform.position).sqrMagnitude;
			if (sqrDistance < r2)
			{
				fire(currentMDTransform);
			}
		}
	}

	//move pos of rocket every frame and controll animator if it have
	private void Update()
	{
		if (GameParametrs.ISPLAY)
		{
			// Moves along the bomb's own X axis, which setParameters turned by ang, and only while
			// the game is playing.
			cashTransform.Translate(v * Time.deltaTime, 0f, 0f);
		}
		if (cashAnimator != null)
		{
			// Animator speed 0 freezes the animation during pause.
			if (GameParametrs.ISPLAY)
			{
				cashAnimator.speed = 1f;
			}
			else
			{
				cashAnimator.speed = 0f;
			}
		}
	}
}
