/*
 * Spawns trail objects through level_factory at this object's position while the game is playing
 * and the object is flagged visible. Init registers the needed trail count with level_loader and
 * measures the trail prefab's sprite width. Refresh must then be called with a speed, setting the
 * spawn interval to width / speed seconds, which is one trail per sprite width travelled. With
 * isDeactevateByWrongPerfonance set, trails appear only while the target frame rate is high
 * enough.
 */
using UnityEngine;

public class TrailCreator : MonoBehaviour 
{

	private int idTrail;
	private float updateTrail0;
	private float updateTrail;
	private float speed;
	private float size;
	private Transform cashTransform;

	public float crossAspect;

    public int needNumTrail;
	
	private bool isVisible;

    //LifeEmmiter
    public bool isLifeEmmiter;
    private Color colorEmmiter;
    private float timeLifeTrail;


	public bool isDeactevateByWrongPerfonance;

	private int wrongFps;

	public void Init(int idTrail)
	{
		this.idTrail = idTrail;

		cashTransform = transform;

        // Adds this emitter's trail count to the shared per-id total kept by level_loader.
        level_loader.needTrails[idTrail] += needNumTrail;

		// Sprite width divided by crossAspect: a width of 1 with crossAspect 2 gives 0.5 units,
		// and Refresh(5) then spawns every 0.1 seconds.
		size = ((GameObject)Resources.Load("prefabs/trails/trail_" + idTrail)).GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		size /= crossAspect;

		// Threshold is the minimum FPS plus 14; the performance check in Update compares the
		// target FPS against it.
		wrongFps = fps_Controller.GetMinFPS() + 14;

		isVisible = false;
	}

	public void Refresh(float speed)
	{
		this.speed = speed;
		
		// Starting at 0 makes the first frame of createTrails spawn at once.
		updateTrail = 0;
		updateTrail0 = size / speed;
	}

	// Update is called once per frame
	private void Update () 
	{
        if (GameParametrs.ISPLAY)
        {

			if(isVisible)
			{
			


				if (!isDeactevateByWrongPerfonance)
				{
					createTrails();
				}
				else
				{
					if (wrongFps < fps_Controller.GetTargetFPS()) createTrails();
				}
			}
        }
    }


    public void SetLifeEmmiterParametrs(Color color, float time)
    {
        this.colorEmmiter = color;

        this.timeLifeTrail = time;
    }


	private void createTrails()
	{
		updateTrail -= Time.deltaTime;

		// The countdown restarts only after it drops below zero, so at most one trail is created
		// per frame.
		if (updateTrail < 0){
			updateTrail = updateTrail0;
		}
		else{return;}

        // A life emitter passes the colour and lifetime from SetLifeEmmiterParametrs instead of
        // the current z rotation.
        if (!isLifeEmmiter){
            level_factory.createTrail(idTrail, cashTransform.position, cashTransform.rotation.eulerAngles.z);
        }
        else{
            level_factory.createTrail(idTrail,  cashTransform.position, colorEmmiter, timeLifeTrail);
        }
	}

	public void ActivateToVisible(){
		isVisible = true;
	}
	
	public void DeActivateToVisible(){
		isVisible = false;
	}

}
