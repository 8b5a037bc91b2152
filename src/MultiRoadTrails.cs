/*
 * Builds and toggles "multi-roads" for ground, air and ship units. Once GameParametrs.ISPLAY first
 * becomes true, Init runs a single time. It reads checkpoint positions for each configured pair of
 * single roads, marches a stepping cursor along them to place trail-marker prefabs under
 * level/multiroads, caches the single roads found under the parent's "roads" object, and hides
 * this object's grandchildren. After that, every playing frame IsNeedMultiTrail runs for each
 * type. When both roads of a pair are active, it hides the children of both single roads and shows
 * the merged road for that pair. When no single road of the type is active, it reverses this. The
 * Vector2 pair lists tie the stages together: the pair index selects the route list, the merged
 * child, and (through x) the checkpoint group.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiRoadTrails : MonoBehaviour
{
    /// <summary>
    /// Each inner list is one route of checkpoint world positions. Entry i is built from
    /// ground_id1roads_id2roads[i], and it becomes child "road_i" of the merged ground road.
    /// </summary>
    public List<List<Vector3>> multiRoadTrail = new List<List<Vector3>>(); //наземная дорога
    public List<List<Vector3>> multiAirRoadTrail = new List<List<Vector3>>(); //авиадорога
    public List<List<Vector3>> multiShipRoadTrail = new List<List<Vector3>>(); //вод дорога
    /// <summary>
    /// This is the arrival radius. The cursor stops marching toward a checkpoint once it is within
    /// this distance of it.
    /// </summary>
    public float distToNextSegment; //дистанция между звеньями

    private Vector3 curPosition; //текущая позиция
    private float distTrail; //растояние отрисованной дороги
    /// <summary>
    /// This value and distStandartTrail are both truncated to int and divided to get the marker
    /// spacing in steps. For example, 7.9 / 2.5 becomes 7 / 2 = 3, so a marker is placed every 4th
    /// step. distStandartTrail must therefore be at least 1.
    /// </summary>
    public float distGroundTrail; //растояние наземной дороги, требуемое отрисовать
    public float distAirTrail; //растояние авиадороги, требуемое отрисовать
    public float distWaterTrail; //растояние водной дороги, требуемое отрисовать
    /// <summary>
    /// This is the length of one cursor step in world units. It also scales the per-step turn
    /// limit.
    /// </summary>
    public float distStandartTrail; //стандартное растояние до следующего звена, чтобы отнять от общего требуемого 
    
    /// <summary>
    /// Each entry stores two single-road indices as floats that are cast to int: x and y index the
    /// cached road lists, and x also picks the checkpoint group. Entry i is paired with child i of
    /// the merged road object.
    /// </summary>
    public List<Vector2> ground_id1roads_id2roads;
    public List<Vector2> air_id1roads_id2roads;
    public List<Vector2> ship_id1roads_id2roads;

    private Transform groundRoad;
    private Transform groundMultiRoad;
    private Transform airRoad;
    private Transform airMultiRoad;
    private Transform shipRoad;
    private Transform shipMultiRoad;

    /// <summary>
    /// Set after Init so the setup runs once. The route lists are only appended to, so a second
    /// Init would duplicate them.
    /// </summary>
    private bool isInit = false;

    private List<Transform> groundRoadTransform;
    private List<Transform> airRoadTransform;
    private List<Transform> shipRoadTransform;
    private List<GameObject> groundRoadGameObject;
    private List<GameObject> airRoadGameObject;
    private List<GameObject> shipRoadGameObject;

    
    /// <summary>
    /// These scratch fields point at one road type's data. They are overwritten at the start of
    /// every IsNeedMultiTrail call.
    /// </summary>
    private List<GameObject> roadGameObjectIsNeedMultiTrail;
    private List<Vector2> road_id1roads_id2roadsIsNeedMultiTrail;
    private Transform roadTransformIsNeedMultiTrail;
    private List<Transform> roadTransformListIsNeedMultiTrail;

    /// <summary>
    /// Перехват инициализации, инициализация всех путей кораблей, авиации и наземных юнитов
    /// </summary>
    private void Init()
    {
        // loadMultiTrails must run first because makeTrails reads the route lists it fills. If a
        // checkpoint root is missing, its list stays empty and makeTrails creates only an empty
        // container.
        loadMultiTrails();

        // The containers are parented by a global lookup of level/multiroads, but they are found
        // again below relative to transform.parent. Both lookups must resolve to the same level
        // object.
        makeTrails(multiRoadTrail, 0);
        makeTrails(multiAirRoadTrail, 1);
        makeTrails(multiShipRoadTrail, 2);

        
        //инициализация tranform для одиночных и многоуровневых дорог
        groundRoad = transform.parent.Find("roads/ground road");
        groundMultiRoad = transform.parent.Find("multiroads/ground road");
        airRoad = transform.parent.Find("roads/air road");
        airMultiRoad = transform.parent.Find("multiroads/air road");
        shipRoad = transform.parent.Find("roads/ship road");
        shipMultiRoad = transform.parent.Find("multiroads/ship road");

        // The index in these cached lists is the index used by the x and y values of the pair
        // lists.
        groundRoadTransform = new List<Transform>();
        for (int i = 0; i < groundRoad.childCount; i++)
        {
            groundRoadTransform.Add(groundRoad.GetChild(i));
        }

        groundRoadGameObject = new List<GameObject>();
        for (int i = 0; i < groundRoadTransform.Count; i++)
        {
            groundRoadGameObject.Add(groundRoadTransform[i].gameObject);
        }

        airRoadTransform = new List<Transform>();
        for (int i = 0; i < airRoad.childCount; i++)
        {
            airRoadTransform.Add(airRoad.GetChild(i));
        }
        
        airRoadGameObject = new List<GameObject>();
        for (int i = 0; i < airRoadTransform.Count; i++)
        {
            airRoadGameObject.Add(airRoadTransform[i].gameObject);
        }
        
        shipRoadTransform = new List<Transform>();
        for (int i = 0; i < shipRoad.childCount; i++)
        {
            shipRoadTransform.Add(shipRoad.GetChild(i));
        }
        
        shipRoadGameObject = new List<GameObject>();
        for (int i = 0; i < shipRoadTransform.Count; i++)
        {
            shipRoadGameObject.Add(shipRoadTransform[i].gameObject);
        }
       
        //отключаем изначально все дороги
        for (int i = 0; i < transform.childCount; i++)
        {
            for (int j = 0; j < transform.GetChild(i).childCount; j++)
            {
                transform.GetChild(i).GetChild(j).gameObject.SetActive(false);
            }
        }

        isInit = true;
        
    }

    /// <summary>
    /// Проверка запуска игрового процесса, после перехвата инициализации, начинается работа
    /// </summary>
    private void Update()
    {

        // LoseGameMenu clears ISPLAY while it is shown, so both the lazy initialization and the
        // road toggling pause with it.
        if (GameParametrs.ISPLAY) //если игровой процесс начался
        {
            if (!isInit) //то инициализировать
            {
                Init();
            }
            
            // All three road types are rechecked every frame, so merging reacts as soon as single
            // roads are switched on or off.
            IsNeedMultiTrail(0);
            IsNeedMultiTrail(1);
            IsNeedMultiTrail(2);
        }
    }
    
    /// <summary>
    /// Проверка необходимости инициализации многоуровневых дорог в зависимости от уровневой карты
    /// </summary>
    /// <param name="type">
    /// Тип дороги: 0 - наземные юниты, 1 - воздушные юниты, 2 - морские юниты
    /// </param>
    private void IsNeedMultiTrail(int type)
    {
        // A type outside 0 to 2 matches no case and leaves the previous call's scratch fields in
        // place.
        switch (type)
        {
            case 0:
                roadGameObjectIsNeedMultiTrail = groundRoadGameObject;
                road_id1roads_id2roadsIsNeedMultiTrail = ground_id1roads_id2roads;
                roadTransformIsNeedMultiTrail = groundMultiRoad;
                roadTransformListIsNeedMultiTrail = groundRoadTransform;
                break;
            case 1:
                roadGameObjectIsNeedMultiTrail = airRoadGameObject;
                road_id1roads_id2roadsIsNeedMultiTrail = air_id1roads_id2roads;
                roadTransformIsNeedMultiTrail = airMultiRoad;
                roadTransformListIsNeedMultiTrail = airRoadTransform;
                break;
            case 2:
                roadGameObjectIsNeedMultiTrail = shipRoadGameObject;
                road_id1roads_id2roadsIsNeedMultiTrail = ship_id1roads_id2roads;
                roadTransformIsNeedMultiTrail = shipMultiRoad;
                roadTransformListIsNeedMultiTrail = shipRoadTransform;
                break;
        }

        //если хотя бы одна одиночная дорога включена, то должна быть включена соответствующая многоуровневая
        bool isMultiRoadAppear = false;
        // Only the single road objects themselves are checked. Merging hides their children, not
        // the roads, so this stays true after a merge.
        for (int i = 0; i < roadGameObjectIsNeedMultiTrail.Count; i++)
        {
            if (roadGameObjectIsNeedMultiTrail[i].activeSelf)
            {
                isMultiRoadAppear = true;
            }
        }

        //проверка, есть ли одиночные дороги, необходимые для соединения в многоуровневую, то есть - содержатся в ground_id1roads_id2roads
        if (isMultiRoadAppear)
        {
            // The loop index i is also the child index of the merged road under the type's
            // multiroad parent.
            for (int i = 0; i < road_id1roads_id2roadsIsNeedMultiTrail.Count; i++)
            {
                //проверка путей на наличие одиночных дорог
                if (roadGameObjectIsNeedMultiTrail[(int) road_id1roads_id2roadsIsNeedMultiTrail[i].x].activeSelf)
                {
                    if (roadGameObjectIsNeedMultiTrail[(int) road_id1roads_id2roadsIsNeedMultiTrail[i].y].activeSelf)
                    {
                        //Сравнение, для того чтобы многорядная дорога активировалась 1 раз, не повторно
                        if (roadTransformListIsNeedMultiTrail[(int) road_id1roads_id2roadsIsNeedMultiTrail[i].x]
                            .GetChild(0).gameObject.activeSelf)
                        {
                            for (int j = 0;
                                j < roadTransformListIsNeedMultiTrail[(int) road_id1roads_id2roadsIsNeedMultiTrail[i].x]
                                    .childCount;
                                j++)
                            {
                                roadTransformListIsNeedMultiTrail[(int) road_id1roads_id2roadsIsNeedMultiTrail[i].x]
                                    .GetChild(j).gameObject.SetActive(false);
                            }

                            for (int j = 0;
                                j < roadTransformListIsNeedMultiTrail[(int) road_id1roads_id2roadsIsNeedMultiTrail[i].y]
                                    .childCount;
                                j++)
                            {
                                roadTransformListIsNeedMultiTrail[(int) road_id1roads_id2roadsIsNeedMultiTrail[i].y]
                                    .GetChild(j).gameObject.SetActive(false);
                            }

                            // This relies on the merged road's children having been created in
                            // pair order, which makeTrails does with "road_j".
                            roadTransformIsNeedMultiTrail.GetChild(i).gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
        else //отключение всех многорядных дорог, если нет одиночных, при переходе игрока между уровнями
        {
            for (int i = 0; i < road_id1roads_id2roadsIsNeedMultiTrail.Count; i++)
            {
                if (!roadTransformListIsNeedMultiTrail[(int) road_id1roads_id2roadsIsNeedMultiTrail[i].x].GetChild(0)
                    .gameObject.activeSelf)
                {
                    for (int j = 0;
                        j < roadTransformListIsNeedMultiTrail[(int) road_id1roads_id2roadsIsNeedMultiTrail[i].x]
                            .childCount;
                        j++)
                    {
                        roadTransformListIsNeedMultiTrail[(int) road_id1roads_id2roadsIsNeedMultiTrail[i].x].GetChild(j)
                            .gameObject.SetActive(true);
                    }

                    for (int j = 0;
                        j < roadTransformListIsNeedMultiTrail[(int) road_id1roads_id2roadsIsNeedMultiTrail[i].y]
                            .childCount;
                        j++)
                    {
                        roadTransformListIsNeedMultiTrail[(int) road_id1roads_id2roadsIsNeedMultiTrail[i].y].GetChild(j)
                            .gameObject.SetActive(true);
                    }

                    roadTransformIsNeedMultiTrail.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Активация многоуровневой дороги для видимости путей юнитов
    /// </summary>
    private void loadMultiTrails()
    {
        //інициализация чекпинтов для наземных юниторв
        GameObject o = null;
        // GameObject.Find with a path returns null when the object is absent or inactive. In that
        // case this road type gets no routes.
        o = GameObject.Find("trail/checkpoints");
        if (o != null)
        {
            Transform t = GameObject.Find("trail/checkpoints").transform;
            if (t != null)
            {
                for (int i = 0; i < ground_id1roads_id2roads.Count; i++)
                {
                    multiRoadTrail.Add(new List<Vector3>());
                    // Only the x road's checkpoints form the route. The y road contributes nothing
                    // to the path geometry.
                    Transform checkpoints = t.GetChild((int) ground_id1roads_id2roads[i].x);
                    for (int j = 0; j < checkpoints.childCount; j++)
                    {
                        multiRoadTrail[i].Add(checkpoints.GetChild(j).position);
                        // Checkpoints are hidden after their positions are read, so only the
                        // generated markers remain visible.
                        checkpoints.GetChild(j).gameObject.SetActive(false);
                    }
                }
            }
        }

        //инициализация чекпинтов для авиации
        o = GameObject.Find("trail/aircheckpoints");
        if (o != null)
        {
            Transform t = GameObject.Find("trail/aircheckpoints").transform;
            if (t != null)
            {
                for (int i = 0; i < air_id1roads_id2roads.Count; i++)
                {
                    multiAirRoadTrail.Add(new List<Vector3>());
                    Transform checkpoints = t.GetChild((int) air_id1roads_id2roads[i].x);
                    for (int j = 0; j < checkpoints.childCount; j++)
                    {
                        multiAirRoadTrail[i].Add(checkpoints.GetChild(j).position);
                        checkpoints.GetChild(j).gameObject.SetActive(false);
                    }
                }
            }
        }

        //инициализация чекпинтов для морских юнитов
        o = GameObject.Find("trail/shipcheckpoints");
        if (o != null)
        {
            Transform t = GameObject.Find("trail/shipcheckpoints").transform;
            if (t != null)
            {
                for (int i = 0; i < ship_id1roads_id2roads.Count; i++)
                {
                    multiShipRoadTrail.Add(new List<Vector3>());
                    Transform checkpoints = t.GetChild((int) ship_id1roads_id2roads[i].x);
                    for (int j = 0; j < checkpoints.childCount; j++)
                    {
                        multiShipRoadTrail[i].Add(checkpoints.GetChild(j).position);
                        checkpoints.GetChild(j).gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Инициализация отрисовки путей с помощью созданной ранее многоуровневой дороги
    /// </summary>
    /// <param name="road">
    /// Дорога
    /// </param>
    /// <param name="type">
    /// Тип дороги: 0 - наземные юниты, 1 - воздушные юниты, 2 - морские юниты
    /// </param>
   public void makeTrails(List<List<Vector3>> road, int type)
    {
        // makeTrails runs only after the route lists exist. It creates one named container per
        // type under level/multiroads, which must exist.
        bool isReversed = false;

        // This gives the number of steps skipped between markers. The tmp copies keep it as the
        // fixed threshold while the working counters change.
        int lastTrailGround = (int) distGroundTrail / (int) distStandartTrail;
        int lastTrailAir = (int) distAirTrail / (int) distStandartTrail;
        int lastTrailShip = (int) distWaterTrail / (int) distStandartTrail;

        
        //цикл, рассчитанный, чтобы создать участки дорог необходимых длинн
        int tmpLastTrailGround = lastTrailGround;
        int tmpLastTrailAir = lastTrailAir;
        int tmpLastTrailShip = lastTrailShip;
        
        // The container name must match the "multiroads/… road" paths that Init looks up.
        GameObject roadGameObject = new GameObject();
        roadGameObject.transform.SetParent(GameObject.Find("level/multiroads").transform);
        if (type == 0)
        {
            roadGameObject.name = "ground road";
        }
        if (type == 1)
        {
            roadGameObject.name = "air road";
        }
        if (type == 2)
        {
            roadGameObject.name = "ship road";
        }

        for (int j = 0; j < road.Count; j++)
        {

            // Each route is treated as reversed if its start lies right of its end.
            isReversed = road[j][0].x > road[j][road[j].Count - 1].x;

            //создание многоуровневой дороги
            GameObject lvlRoadGameObject = new GameObject();
            lvlRoadGameObject.transform.SetParent(roadGameObject.transform);
            lvlRoadGameObject.name = "road_" + j;
            
            
            // The initial heading points from the first to the second checkpoint, so every route
            // needs at least two checkpoints.
            float ang = Mathf.Atan2(road[j][1].y - road[j][0].y, road[j][1].x - road[j][0].x) *
                        Mathf.Rad2Deg;
            curPosition = new Vector3(road[j][0].x, road[j][0].y);
            int interval = 0; //сколько следов нарисовали в этом участке
            Quaternion qua=new Quaternion();
            // Counters restart at the threshold for each route, so the first step places a marker
            // at once. With a threshold of 3 the counter goes 3→4 (marker, reset to 0), then 1, 2,
            // 3, 4 (marker), giving a marker every 4 steps.
            lastTrailGround = (int) distGroundTrail / (int) distStandartTrail;
            lastTrailAir = (int) distAirTrail / (int) distStandartTrail;
            lastTrailShip = (int) distWaterTrail / (int) distStandartTrail;

            for (int i = 0; i < road[j].Count; i++)
            {
                int k = 0;
                // k caps the cursor at 150 steps per checkpoint. This ends the loop if the turn
                // limit keeps the cursor circling without ever coming within distToNextSegment.
                while ((curPosition - road[j][i]).sqrMagnitude > distToNextSegment * distToNextSegment && k < 150)
                {
                    k++;
                    GameObject tmpObject = null;
                    float speedRotate = 0;
                    if (type == 0) //если тип дороги является наземным то делать след для наземного юнита
                    {
                        lastTrailGround = lastTrailGround + 1;
                        if (lastTrailGround > tmpLastTrailGround) //создание след для наземного юнита в интервале между
                        {                                             //дистанцией юнита
                            lastTrailGround = 0;
                            tmpObject =
                                (GameObject) Instantiate(
                                    Resources.Load("prefabs/interface/multi_trail_road"));
                        }

                        // speedRotate is the most degrees the heading may turn in one step. It
                        // comes from the step length times the static
                        // tank_controller.tankRotateSpeed.
                        speedRotate = distStandartTrail * tank_controller.tankRotateSpeed;
                        // The z offset only affects the marker placed in this step. The cursor is
                        // rebuilt from a Vector2 further down, which resets z to 0.
                        curPosition -= new Vector3(0, 0, 5);
                    }

                    if (type == 1) //аналогично, только на авиацию(другое растояние)
                    {
                        lastTrailAir = lastTrailAir + 1;
                        if (lastTrailAir > tmpLastTrailAir)
                        {
                            lastTrailAir = 0;
                            tmpObject =
                                (GameObject) Instantiate(
                                    Resources.Load("prefabs/interface/multi_trail_air"));
                        }

                        // Air routes allow 1.2 times the step-based turn of
                        // plane_controller.planeRotateSpeed and place their markers at z −6.
                        speedRotate = distStandartTrail * 1.2f * plane_controller.planeRotateSpeed;
                        curPosition -= new Vector3(0, 0, 6);
                    }

                    if (type == 2) //и морская техника
                    {
                        lastTrailShip = lastTrailShip + 1;
                        if (lastTrailShip > tmpLastTrailShip)
                        {
                            lastTrailShip = 0;
                            tmpObject =
                                (GameObject) Instantiate(
                                    Resources.Load("prefabs/interface/multi_trail_ship"));
                        }

                        // Ship routes use ship_controller.shipRotateSpeed and place their markers
                        // at z −4.
                        speedRotate = distStandartTrail * ship_controller.shipRotateSpeed;
                        curPosition -= new Vector3(0, 0, 4);
                    }

                    if (tmpObject != null)
                    {
                        tmpObject.transform.SetParent(lvlRoadGameObject.transform);
                        tmpObject.transform.position = curPosition;
                        // The marker takes the heading from before this step's turn, not the new
                        // one.
                        tmpObject.transform.rotation = Quaternion.Euler(0, 0, ang);
                        
                        if (isReversed) //если дорога идет задом наперед, то перевернуть
                        {
                            // Negating both x and y scale has the same effect as a 180° rotation,
                            // so markers face the other way on routes that run right to left.
                            tmpObject.transform.localScale = new Vector3(-tmpObject.transform.localScale.x,
                                -tmpObject.transform.localScale.y, 1);
                        }
                    }

                    qua = Quaternion.Euler(0, 0, ang);
                    ang = Mathf.Atan2(road[j][i].y - curPosition.y, road[j][i].x - curPosition.x) *
                          Mathf.Rad2Deg;
                    // RotateTowards turns the old heading toward the direction of the checkpoint
                    // by at most speedRotate degrees. eulerAngles.z then returns the result in the
                    // range 0 to 360.
                    Quaternion newAng = Quaternion.RotateTowards(qua, Quaternion.Euler(0, 0, ang), speedRotate);
                    ang = newAng.eulerAngles.z;
                    // The cursor advances one distStandartTrail step along the limited heading.
                    // Because the value is built as a Vector2, z drops back to 0.
                    curPosition = new Vector2(curPosition.x + distStandartTrail * Mathf.Cos(ang * Mathf.Deg2Rad),
                        curPosition.y + distStandartTrail * Mathf.Sin(ang * Mathf.Deg2Rad));

                    interval++;
                }
            }
        
        }
        
    }
}
