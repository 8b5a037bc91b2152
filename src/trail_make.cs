/*
 * Lays out path markers along road polylines under the "level/roads" object, which must exist.
 * Each road is walked from its first point toward each next waypoint in fixed steps, and the
 * heading may turn only a limited angle per step. type picks ground (0), air (1) or ship (2),
 * which sets the prefab, z depth and turn limit. The single-list overload records marker positions
 * in the static coordinate lists and places a marker only every few steps. The batched overload
 * places a marker on every step and records nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class trail_make : MonoBehaviour {

	public float distToNextSegment;
	private Vector3 curPosition;

	private float distTrail;
	public float distGroundTrail;
	public float distAirTrail;
	public float distWaterTrail;
	public float distStandartTrail;

	/// <summary>
	/// Rebuilt by the single-list makeTrails for its type, with one inner list of marker positions
	/// per road.
	/// </summary>
	public static List<List<Vector2>> coordinateRoadTrail;
	public static List<List<Vector2>> coordinateAirTrail;
	public static List<List<Vector2>> coordinateShipTrail;

	//тип: 0,1,2 
	public void makeTrails(List<List<Vector3>> road, int type)
	{	

		// Truncated integer ratios; a distStandartTrail below 1 truncates to 0 and the division
		// throws. Ground 3 over standard 1 gives 3, and because the counter must exceed it, a
		// marker appears every 4th step.
		int repeatInterval = (int)distGroundTrail / (int)distStandartTrail;
		int repeatIntervalAir = (int)distAirTrail / (int)distStandartTrail;
		int repeatIntervalWater = (int)distWaterTrail / (int)distStandartTrail;

		int repeatCount = repeatInterval;
		int repeatCountAir = repeatIntervalAir;
		int repeatCountWater = repeatIntervalWater;

		GameObject curObject = new GameObject();
		curObject.transform.SetParent(GameObject.Find("level/roads").transform);

		if(type == 0){
			curObject.name = "ground road";
			// Only the list for this call's type is replaced; the other two keep their previous
			// contents.
			coordinateRoadTrail = new List<List<Vector2>>();;
		}
		if(type == 1){
			curObject.name = "air road";
			coordinateAirTrail = new List<List<Vector2>>();
		}
		if(type == 2){
			curObject.name = "ship road";
			coordinateShipTrail = new List<List<Vector2>>();
		}
		
		for (int  j = 0 ; j < road.Count;j++)
		{
			if(type == 0)coordinateRoadTrail.Add(new List<Vector2>());
			if(type == 1)coordinateAirTrail.Add(new List<Vector2>());
			if(type == 2)coordinateShipTrail.Add(new List<Vector2>());


			bool isReverseX = false;

			// A road ending left of its start gets markers mirrored on y so the sprites do not
			// appear upside down.
			if(road[j][0].x > road[j][road[j].Count-1].x) isReverseX = true;

			GameObject direction = new GameObject();
			direction.transform.SetParent(curObject.transform);
			direction.name = "road_" + j; 
			// Initial heading from the first to the second point, so every road needs at least two
			// points.
			float angleDirection = Mathf.Atan2(road[j][1].y - road[j][0].y, road[j][1].x - road[j][0].x) * Mathf.Rad2Deg;

			curPosition = new Vector3(road[j][0].x, road[j][0].y);

			int k = 0;

			Quaternion lastQ = new Quaternion();

			// Counters restart at the interval for each road, so its first step always places a
			// marker.
			repeatCount = repeatInterval;
			repeatCountAir = repeatIntervalAir;
			repeatCountWater = repeatIntervalWater;

			for (int i = 0; i < road[j].Count; i++){

				int steps = 0;
				// Steps toward waypoint i until within distToNextSegment of it, capped at 150
				// steps per waypoint. Waypoint 0 is the start itself and takes no steps.
				while ((curPosition - road[j][i]).sqrMagnitude > distToNextSegment * distToNextSegment && steps < 150) 
				{

					steps ++;

					GameObject trailTmp = null;
					float angleDifTmp = 0;

					if(type == 0){
						repeatCount++;

						if(repeatCount > repeatInterval){
							repeatCount = 0;

							trailTmp = Instantiate(Resources.Load("prefabs/interface/trail_road")) as GameObject;
						}
						// Turn limit in degrees per step. Ground uses the standard step times
						// tank_controller.tankRotateSpeed. Air grows with repeatCountAir, so it
						// turns faster the longer since its last marker. Ship uses distWaterTrail.
						angleDifTmp = distStandartTrail * tank_controller.tankRotateSpeed;
						// The position rebuilt from a Vector2 has z 0, so markers sit at z -5
						// (ground), -6 (air) or -4 (ship).
						curPosition -= new Vector3(0, 0, 5);
					}
	
					if(type == 1){
						repeatCountAir++;

						if(repeatCountAir > repeatIntervalAir) {
							repeatCountAir = 0;

							trailTmp = Instantiate(Resources.Load("prefabs/interface/trail_air")) as GameObject;
						}
						angleDifTmp = repeatCountAir * 1.7f * plane_controller.planeRotateSpeed;
						curPosition -= new Vector3(0, 0, 6);
					}

					if(type == 2){
						repeatCountWater++;

						if(repeatCountWater > repeatIntervalWater) {
							repeatCountWater = 0;

							trailTmp = Instantiate(Resources.Load("prefabs/interface/trail_ship")) as GameObject;
						}
						angleDifTmp = distWaterTrail * ship_controller.shipRotateSpeed;
						curPosition -= new Vector3(0, 0, 4);
					}

					if (trailTmp != null)
					{
						trailTmp.transform.SetParent(direction.transform);        
						trailTmp.transform.position = curPosition;
                        trailTmp.transform.rotation = Quaternion.Euler(0, 0, angleDirection);

						if(isReverseX)
						{
							trailTmp.transform.localScale = new Vector3(trailTmp.transform.localScale.x, -trailTmp.transform.localScale.y, 1);
						}

						if(type == 0)coordinateRoadTrail[j].Add(curPosition);
						if(type == 1)coordinateAirTrail[j].Add(curPosition);
						if(type == 2)coordinateShipTrail[j].Add(curPosition);

					}

					lastQ = Quaternion.Euler(0, 0, angleDirection);

					angleDirection = Mathf.Atan2(road[j][i].y - curPosition.y, road[j][i].x - curPosition.x) * Mathf.Rad2Deg;

					// RotateTowards limits the change toward the waypoint to angleDifTmp degrees;
					// the resulting euler z lies in 0–360.
					Quaternion q = Quaternion.RotateTowards(lastQ, Quaternion.Euler(0, 0, angleDirection), angleDifTmp);
					angleDirection = q.eulerAngles.z;
					
					
					// Every type advances by distStandartTrail in this overload, whatever its own
					// trail distance.
					curPosition = new Vector2(curPosition.x + distStandartTrail * Mathf.Cos(angleDirection * Mathf.Deg2Rad),
						curPosition.y + distStandartTrail * Mathf.Sin(angleDirection * Mathf.Deg2Rad));

					k++;
				}
			}
		}
	}

	//Обязательно в пачки
	public void makeTrails(List<List<List<Vector3>>> road, int type)
	{	

		// road[b] is one batch of polylines, each grouped under its own "road_b" object. type must
		// be 0–2, because otherwise no marker is created and the code after the type checks
		// dereferences null.
		GameObject curObject = new GameObject();
		curObject.transform.SetParent(GameObject.Find("level/roads").transform);

		if(type == 0)curObject.name = "ground road";
		if(type == 1)curObject.name = "air road";
		if(type == 2)curObject.name = "ship road";

		for (int  b = 0 ; b < road.Count;b++)
		{
			GameObject direction = new GameObject();
			direction.transform.SetParent(curObject.transform);
			direction.name = "road_" + b; 

			for (int a = 0 ; a < road[b].Count;a++)
			{
				float angleDirection = Mathf.Atan2(road[b][a][1].y - road[b][a][0].y, road[b][a][1].x - road[b][a][0].x) * Mathf.Rad2Deg;
 
				curPosition = new Vector3(road[b][a][0].x, road[b][a][0].y);

				int k = 0;

				for (int i = 0; i < road[b][a].Count; i++){

					int steps = 0;
					while ((curPosition - road[b][a][i]).sqrMagnitude > distToNextSegment * distToNextSegment && steps < 150) 
					{
						steps ++;

						GameObject trailTmp = null;
						float angleDifTmp = 0;

						if(type == 0){
							distTrail = distGroundTrail;
							// Prefab names differ from those of the single-list overload, and a
							// marker is created on every step.
							trailTmp = Instantiate(Resources.Load("prefabs/interface/trail_0")) as GameObject;	
							angleDifTmp = distTrail * tank_controller.tankRotateSpeed;
							curPosition -= new Vector3(0, 0, 5);
						}

						if(type == 1){
							distTrail = distAirTrail;
							trailTmp = Instantiate(Resources.Load("prefabs/interface/trail_1")) as GameObject;
							angleDifTmp = distTrail * 1.7f * plane_controller.planeRotateSpeed;
							curPosition -= new Vector3(0, 0, 6);
						}

						if(type == 2){
							distTrail = distWaterTrail;
							trailTmp = Instantiate(Resources.Load("prefabs/interface/trail_2")) as GameObject;
							angleDifTmp = distTrail * ship_controller.shipRotateSpeed;
							curPosition -= new Vector3(0, 0, 4);
						}

						trailTmp.transform.SetParent(direction.transform);        
						trailTmp.transform.position = curPosition;
                        trailTmp.transform.rotation = Quaternion.Euler(0, 0, angleDirection);

						angleDirection = Mathf.Atan2(road[b][a][i].y - curPosition.y, road[b][a][i].x - curPosition.x) * Mathf.Rad2Deg;

						// Turning is measured from the marker just placed, which carries the
						// heading it was placed with.
						Quaternion q = Quaternion.RotateTowards(trailTmp.transform.rotation, Quaternion.Euler(0, 0, angleDirection), angleDifTmp);
						angleDirection = q.eulerAngles.z;
			
						// The step length here is the type's own distance (ground, air or water)
						// rather than the standard one.
						curPosition = new Vector2(curPosition.x + distTrail * Mathf.Cos(angleDirection * Mathf.Deg2Rad),
							curPosition.y + distTrail * Mathf.Sin(angleDirection * Mathf.Deg2Rad));
						k++;
					}
				}
			}
		}
	}
}
