/*
 * Keeps reusable pools of scene objects (towers, explosions, trails, projectiles, enemies,
 * air-strike helpers and their aim markers) and hands them out on request. Start builds one empty
 * root per kind, with one child group per prefab variant (and for towers one sub-group per level),
 * and stores each root in a static field. It also finds the wave counter text and the road
 * controller. Each create method looks in its group for an inactive child and, on a hit, re-arms
 * it through the controller's refresh or setParameters method. On a miss it loads the prefab from
 * Resources by a path built from the type number, calls the controller's init and then the same
 * refresh, and returns the new object. Because the roots are static fields filled in Start, create
 * calls made before Start has run find them null.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// Only Start and createMainObject are instance members; everything else is static and is reached
/// as level_factory.createX, with no reference to this component.
/// </summary>
public class level_factory : MonoBehaviour
{
    /// <summary>
    /// Each root is set once by createMainObject during Start. The count in each trailing comment
    /// equals the number of groups Start builds for that kind, so a type index passed to a create
    /// method must be below it, or GetChild fails.
    /// </summary>
    public static Transform towers;     //prefabs - 10 types
    public static Transform bangs;      //prefabs - 12 types
    public static Transform trails;     //prefabs - 10 types
    public static Transform rockets;    //prefabs - 3 types
    public static Transform bombs;      //prefabs - 5 types
    public static Transform smoke;      //prefabs - 1 type
    public static Transform tanks;      //prefabs - 20 types
    public static Transform planes;     //prefabs - 12 types
    public static Transform ships;      //prefabs - 9 types
    public static Transform flashTransform;  //prefabs - 1 type
    public static Transform attackPlanes;   //prefabs - 6 types
    public static Transform bombHelp;       //prefabs - 6 types
    public static Transform aimAttackPlanes;//prefabs - 1 type
    public static Transform aimBombHelp;    //prefabs - 1 type

    /// <summary>
    /// Both are looked up by name in Start and kept statically for other code; nothing else in this
    /// class reads them.
    /// </summary>
    public static TextMeshProUGUI wave;
    public static road_controller road;

    void Start()
    {
        // Towers are the only kind with a second level. Each of the 10 type groups gets 8 level
        // groups, so a pooled tower sits at towers/type/level/instance. Every other kind stops at
        // kind/type/instance.
        createMainObject("towers", 10, 8);
        createMainObject("bangs", 12, 0);
        createMainObject("trails", 10, 0);
        createMainObject("rockets", 3, 0);
        createMainObject("bombs", 5, 0);
        createMainObject("smoke", 1, 0);
        createMainObject("tanks", 20, 0);
        createMainObject("planes", 12, 0);
        createMainObject("ships", 9, 0);
        // The flash root is stored in flashTransform, not in a field named flash; this string must
        // match the switch case in createMainObject, or the root is built but never stored.
        createMainObject("flash", 1, 0);
        createMainObject("attackPlanes", 6, 0);
        createMainObject("bombHelp", 6, 0);
        createMainObject("aimAttackPlanes", 1, 0);
        createMainObject("aimBombHelp", 1, 0);

        // The chain of Find calls follows a fixed scene path. If any object on it is missing, the
        // next call is made on null and throws, so Start stops before road is assigned.
        wave = GameObject.Find("Interface Camera").transform.Find("Canvas").Find("Panel_up")
            .Find("Stats_bg").Find("Wave").Find("Num").GetComponent<TextMeshProUGUI>();
        road = GameObject.Find("road").GetComponent<road_controller>();
    }

    /// <summary>
    /// Builds a root called name with num groups named name_0 up to name_(num-1), each holding
    /// subNum sub-groups named name_i_j. For example, createMainObject("towers", 10, 8) makes 10
    /// groups and 80 sub-groups, from towers_0_0 to towers_9_7; with subNum 0 the inner loop does
    /// nothing.
    /// </summary>
    void createMainObject(string name, int num, int subNum)
    {
        Transform ctr = null;
        GameObject mainGameObject = new GameObject();
        mainGameObject.name = name;
        ctr = mainGameObject.transform;

        for (int i = 0; i < num; i++)
        {
            GameObject subGameObject = new GameObject();
            subGameObject.name = ctr.name + "_" + i;

            for (int j = 0; j < subNum; j++)
            {
                GameObject subGroupGameObject = new GameObject();
                subGroupGameObject.name = ctr.name + "_" + i + "_" + j;
                subGroupGameObject.transform.parent = subGameObject.transform;
            }

            // The group is attached only after its own sub-groups are built. All of these are
            // fresh objects at the origin, so setting parent this way leaves their positions
            // unchanged.
            subGameObject.transform.parent = ctr;
        }

        // Maps the name to its static field. A name with no case here still builds its objects,
        // but no create method can reach them.
        switch (name)
        {
            case "towers":
                towers = ctr;
                break;
            case "bangs":
                bangs = ctr;
                break;
            case "trails":
                trails = ctr;

                // The trail cursor list is created together with the trail root because
                // getObjectFast, which in this class is called only by createTrail, reads it. The
                // list starts with no entries.
                trailCurrentId = new List<int>();
                break;
            case "rockets":
                rockets = ctr;
                break;
            case "bombs":
                bombs = ctr;
                break;
            case "smoke":
                smoke = ctr;
                break;
            case "tanks":
                tanks = ctr;
                break;
            case "planes":
                planes = ctr;
                break;
            case "ships":
                ships = ctr;
                break;
            case "flash":
                flashTransform = ctr;
                break;

            case "attackPlanes":
                attackPlanes = ctr;
                break;
            case "bombHelp":
                bombHelp = ctr;
                break;
            case "aimAttackPlanes":
                aimAttackPlanes = ctr;
                break;
            case "aimBombHelp":
                aimBombHelp = ctr;
                break;
        }
    }

    /// <summary>
    /// Scratch fields for the range overload of createBang; being static, they are shared by every
    /// call and hold the last values afterwards.
    /// </summary>
    static Transform bangTransform_0; static int ind_0; static GameObject bang_0;

    /// <summary>
    /// Picks a random bang variant in [idChildMin, idChildMax), since the int form of Random.Range
    /// excludes the max. For example, 2 and 5 give variant 2, 3 or 4. An inactive instance of that
    /// variant is reused with the new position and size.
    /// </summary>
    public static Transform createBang(Vector3 pos, int idChildMin, int idChildMax, float size)
    {
        bangTransform_0 = getObject(bangs, idChildMin, idChildMax);

        if (bangTransform_0 != null)
        {
            bangTransform_0.GetComponent<BangController>().Refresh(pos, size);
            return bangTransform_0;
        }

        // On a miss, a second Random.Range draw chooses the prefab, so the variant loaded can
        // differ from the group that was searched: with 2 and 5, the search may have looked in
        // group 3 while this draw loads bang_4.
        ind_0 = Random.Range(idChildMin, idChildMax);
        bang_0 = (GameObject)Instantiate(Resources.Load("prefabs/bangs/bang_" + ind_0));
        // init is given the variant number and is called before Refresh, so the controller is set
        // up before it is positioned.
        bang_0.GetComponent<BangController>().Init(ind_0);
        bang_0.GetComponent<BangController>().Refresh(pos, size);

        return bang_0.transform;
    }

    static Transform bangTransform_1; static GameObject bang_1;

    /// <summary>
    /// The fixed-variant form of createBang: idChild both selects the pool group and names the
    /// prefab bang_idChild, so the two always agree.
    /// </summary>
    public static Transform createBang(Vector3 pos, int idChild, float size)
    {
        bangTransform_1 = getObject(bangs, idChild);

        if (bangTransform_1 != null)
        {
            bangTransform_1.GetComponent<BangController>().Refresh(pos, size);
            return bangTransform_1;
        }

        bang_1 = (GameObject)Instantiate(Resources.Load("prefabs/bangs/bang_" + idChild));
        bang_1.GetComponent<BangController>().Init(idChild);
        bang_1.GetComponent<BangController>().Refresh(pos, size);

        return bang_1.transform;
    }

    /// <summary>
    /// Loads and initializes one bang without placing it; it gets no position or size until
    /// something calls Refresh on it.
    /// </summary>
    public static GameObject createNewBang(int type)
    {
        GameObject bang = (GameObject)Instantiate(Resources.Load("prefabs/bangs/bang_" + type));
        bang.GetComponent<BangController>().Init(type);

        return bang;
    }

    /// <summary>
    /// Tower pools are two-deep. type picks the group under towers and level picks the sub-group
    /// inside it, so with the 8 sub-groups Start builds, level runs from 0 to 7. All the stat
    /// arguments pass unchanged to setParameters on both paths.
    /// </summary>
    public static Transform createTower(int type, int level, Quaternion rotation, Vector3 pos, float r,
                                        float damage, float vFire, float vBullet, int price,
                                        int starsCurrent, int levelXpDamage, int levelXpSpeed, float expirience,
                                        float kShip)
    {
        Transform tower_tr = getObject(towers.GetChild(type), level);

        if (tower_tr != null)
        {
            tower_tr.GetComponent<tower_controller>().setParameters(rotation, pos, r,
                                                                    damage, vFire, vBullet, price,
                                                                    starsCurrent, levelXpDamage, levelXpSpeed, expirience,
                                                                    kShip);
            return tower_tr;
        }

        // The prefab path nests the level inside a folder per type; for example, type 3 and level
        // 2 load prefabs/towers/tower_3/tower_2. If nothing loads there, Instantiate receives null
        // and throws.
        GameObject tower_go = Instantiate(Resources.Load("prefabs/towers/tower_" + type + "/tower_" + level) as GameObject);
        tower_go.GetComponent<tower_controller>().init(type, level);
        tower_go.GetComponent<tower_controller>().setParameters(rotation, pos, r,
                                                                damage, vFire, vBullet, price,
                                                                starsCurrent, levelXpDamage, levelXpSpeed, expirience,
                                                                kShip);

        return tower_go.transform;
    }

    /// <summary>
    /// Creates a tower of one type and level with init only. Unlike createTower, it applies no
    /// rotation, position or stats and does not look in the pool.
    /// </summary>
    public static GameObject createNewTower(int type, int level)
    {
        GameObject tower_go = Instantiate(Resources.Load("prefabs/towers/tower_" + type + "/tower_" + level) as GameObject);
        tower_go.GetComponent<tower_controller>().init(type, level);

        return tower_go;
    }
    
    /// <summary>
    /// There is a single aim marker group, so index 0 is fixed. A pooled marker is only moved with
    /// Refresh, while a new one is loaded, initialized and then moved.
    /// </summary>
    public static Transform createBombHelpAim(Vector2 position)
    {
        Transform bombHelpAimTransform = getObject(aimBombHelp, 0);

        if (bombHelpAimTransform != null)
        {
            bombHelpAimTransform.GetComponent<AimBombHelp>().Refresh(position);
            return bombHelpAimTransform;
        }

        GameObject bombHelpAimGameObject = Instantiate(Resources.Load("prefabs/bomb help/aim_bomb_help") as GameObject);
        bombHelpAimGameObject.GetComponent<AimBombHelp>().Init();
        bombHelpAimGameObject.GetComponent<AimBombHelp>().Refresh(position);

        return bombHelpAimGameObject.transform;
    }

    /// <summary>
    /// Load and init only; the marker keeps the prefab's own position until Refresh is called.
    /// </summary>
    public static GameObject createNewBombHelpAim()
    {
        GameObject bombHelpAimGameObject = Instantiate(Resources.Load("prefabs/bomb help/aim_bomb_help") as GameObject);
        bombHelpAimGameObject.GetComponent<AimBombHelp>().Init();

        return bombHelpAimGameObject;
    }

    /// <summary>
    /// Uses the same pattern as the bomb-help aim: group 0 of aimAttackPlanes, refreshed with the
    /// new position, or a fresh aim_air instance when every pooled one is active.
    /// </summary>
    public static Transform createAirAim(Vector2 position)
    {
        Transform airAimTransform = getObject(aimAttackPlanes, 0);

        if (airAimTransform != null)
        {
            airAimTransform.GetComponent<AimAttackPlanes>().Refresh(position);
            return airAimTransform;
        }

        GameObject airAimGameObject = Instantiate(Resources.Load("prefabs/attack planes/aim_air") as GameObject);
        airAimGameObject.GetComponent<AimAttackPlanes>().Init();
        airAimGameObject.GetComponent<AimAttackPlanes>().Refresh(position);

        return airAimGameObject.transform;
    }

    public static GameObject createNewAirAim()
    {
        GameObject airAimGameObject = Instantiate(Resources.Load("prefabs/attack planes/aim_air") as GameObject);
        airAimGameObject.GetComponent<AimAttackPlanes>().Init();

        return airAimGameObject;
    }

    /// <summary>
    /// type indexes the 5 groups under bombs. The same number selects prefab bomb_type and is
    /// passed to init, so the pool group and the prefab always match.
    /// </summary>
    public static Transform createBomb(int type, Vector3 pos, float ang, float v,
                                       float r, float damage)
    {
        Transform bomb_tr = getObject(bombs, type);

        if (bomb_tr != null)
        {
            bomb_tr.GetComponent<bomb_controller>().setParameters(pos, ang, v, r, damage);
            return bomb_tr;
        }

        GameObject bomb_go = Instantiate(Resources.Load("prefabs/bombs/bomb_" + type) as GameObject);
        bomb_go.GetComponent<bomb_controller>().init(type);
        bomb_go.GetComponent<bomb_controller>().setParameters(pos, ang, v, r, damage);

        return bomb_go.transform;
    }

    public static GameObject createNewBomb(int type)
    {
        GameObject bomb_go = Instantiate(Resources.Load("prefabs/bombs/bomb_" + type) as GameObject);
        bomb_go.GetComponent<bomb_controller>().init(type);

        return bomb_go;
    }

    /// <summary>
    /// type selects one of the 6 bombHelp groups and the prefab bomb_help_type. Target and start
    /// positions, angle, speed, radius, damage and attack time go unchanged to Refresh on both
    /// paths.
    /// </summary>
    public static Transform createBombHelp(int type, Vector2 targetPosition, Vector2 position,
                                       float ang, float v, float r, float damage, float timeAttack)
    {
        Transform bombHelpTransform = getObject(bombHelp, type);

        if (bombHelpTransform != null)
        {
            bombHelpTransform.GetComponent<BombHelpController>().Refresh(targetPosition, position,
                                                                         ang, v, r, damage, timeAttack);

            return bombHelpTransform;
        }

        GameObject bombHelpGameObject = (GameObject)Instantiate(Resources.Load("prefabs/bomb help/bomb_help_" + type));
        bombHelpGameObject.GetComponent<BombHelpController>().Init(type);
        bombHelpGameObject.GetComponent<BombHelpController>().Refresh(targetPosition, position,
                                                                      ang, v, r, damage, timeAttack);

        return bombHelpGameObject.transform;
    }

    public static GameObject createNewBombHelp(int type)
    {
        GameObject bombHelpGameObject = Instantiate(Resources.Load("prefabs/bomb help/bomb_help_" + type) as GameObject);
        bombHelpGameObject.GetComponent<BombHelpController>().Init(type);

        return bombHelpGameObject;
    }

    /// <summary>
    /// Works like createBombHelp over the 6 attackPlanes groups, with the same argument list
    /// forwarded to AttackPlaneController.Refresh.
    /// </summary>
    public static Transform createAttackPlane(int type, Vector2 targetPosition, Vector2 position,
                                              float ang, float v, float r, float damage, float timeAttack)
    {
        Transform attackPlaneTransform = getObject(attackPlanes, type);

        if (attackPlaneTransform != null)
        {
            attackPlaneTransform.GetComponent<AttackPlaneController>().Refresh(targetPosition, position,
                                                                               ang, v, r, damage, timeAttack);

            return attackPlaneTransform;
        }

        GameObject attackPlaneGameObject = (GameObject)Instantiate(
            Resources.Load("prefabs/attack planes/attack_plane_" + type));
        attackPlaneGameObject.GetComponent<AttackPlaneController>().Init(type);
        attackPlaneGameObject.GetComponent<AttackPlaneController>().Refresh(targetPosition, position,
                                                                            ang, v, r, damage, timeAttack);

        return attackPlaneGameObject.transform;
    }

    public static GameObject createNewAttackPlane(int type)
    {
        GameObject attackPlaneGameObject = Instantiate(
            Resources.Load("prefabs/attack planes/attack_plane_" + type) as GameObject);
        attackPlaneGameObject.GetComponent<AttackPlaneController>().Init(type);

        return attackPlaneGameObject;
    }

    /// <summary>
    /// Static scratch fields for createRocket. The Transform is returned right after being
    /// assigned, but the next call overwrites it.
    /// </summary>
    static Transform createRocketTransform;
    static GameObject createRocketGameObject;

    /// <summary>
    /// type picks one of the 3 rocket groups and the prefab rocket_type. The target, speed, ship
    /// factor, its flag and the horizontal direction are forwarded to Refresh unchanged.
    /// </summary>
    public static Transform createRocket(int type, Vector3 pos, float ang, Transform newTarget,
                                         float damage, float v0, float kShip, bool isNeedkShip, int horizontalDirection)
    {
        createRocketTransform = getObject(rockets, type);

        if (createRocketTransform != null)
        {
            createRocketTransform.GetComponent<rocket_controller>().Refresh(pos, ang, newTarget,
                                                                            damage, v0, kShip, isNeedkShip, horizontalDirection);
            return createRocketTransform;
        }

        createRocketGameObject = (GameObject)Instantiate(Resources.Load("prefabs/rockets/rocket_" + type));
        createRocketGameObject.GetComponent<rocket_controller>().Init(type);
        createRocketGameObject.GetComponent<rocket_controller>().Refresh(pos, ang, newTarget,
                                                                        damage, v0, kShip, isNeedkShip, horizontalDirection);

        return createRocketGameObject.transform;
    }

    public static GameObject createNewRocket(int type)
    {
        GameObject rocket_go = (GameObject)Instantiate(Resources.Load("prefabs/rockets/rocket_" + type));
        rocket_go.GetComponent<rocket_controller>().Init(type);

        return rocket_go;
    }

    /// <summary>
    /// The flash root has one group, so any type other than 0 is out of range for GetChild. from,
    /// to, the firing tower and the previous flash go to refresh together with chainNum and
    /// maxDist.
    /// </summary>
    public static Transform createFlash(int type, Transform from, Transform to, Transform tower, Transform flashPrev,
                                        float damage, float vFire, float maxDist, int chainNum, float kShip, bool isNeedkShip)
    {
        Transform flash_tr = getObject(flashTransform, type);

        if (flash_tr != null)
        {
            flash_tr.GetComponent<flash_bullet>().refresh(from, to, tower, flashPrev,
                                                          damage, vFire, maxDist, chainNum, kShip, isNeedkShip);
            return flash_tr;
        }

        GameObject flash_go = (GameObject)Instantiate(Resources.Load("prefabs/flash/flash_" + type));
        flash_go.GetComponent<flash_bullet>().init(type);
        flash_go.GetComponent<flash_bullet>().refresh(from, to, tower, flashPrev,
                                                      damage, vFire, maxDist, chainNum, kShip, isNeedkShip);

        return flash_go.transform;
    }

    public static GameObject createNewFlash(int type)
    {
        GameObject flash_go = (GameObject)Instantiate(Resources.Load("prefabs/flash/flash_" + type));
        flash_go.GetComponent<flash_bullet>().init(type);

        return flash_go;
    }

    /// <summary>
    /// Shared by both createTrail overloads, so each call overwrites what the other left.
    /// </summary>
    static Transform createTrailTransform;
    static GameObject createTrailGameObject;

    /// <summary>
    /// One cursor per trail group, read and advanced by getObjectFast so that a search starts near
    /// the last free trail found rather than at child 0.
    /// </summary>
    public static List<int> trailCurrentId;

    /// <summary>
    /// Uses the cursor-based getObjectFast instead of getObject. This overload sets position and
    /// angle, while the other sets position, colour and time.
    /// </summary>
    public static Transform createTrail(int type, Vector3 pos, float ang)
    {
        createTrailTransform = getObjectFast(trails, type);

        if (createTrailTransform != null)
        {
            createTrailTransform.GetComponent<trail_life>().refresh(pos, ang);
            return createTrailTransform;
        }

        createTrailGameObject = (GameObject)Instantiate(Resources.Load("prefabs/trails/trail_" + type));
        createTrailGameObject.GetComponent<trail_life>().init(type);
        createTrailGameObject.GetComponent<trail_life>().refresh(pos, ang);

        return createTrailGameObject.transform;
    }

    /// <summary>
    /// Same lookup and load path as the angle overload; only the refresh arguments differ.
    /// </summary>
    public static Transform createTrail(int type, Vector3 pos, Color color, float time)
    {
        createTrailTransform = getObjectFast(trails, type);

        if (createTrailTransform != null)
        {
            createTrailTransform.GetComponent<trail_life>().refresh(pos, color, time);
            return createTrailTransform;
        }

        createTrailGameObject = (GameObject)Instantiate(Resources.Load("prefabs/trails/trail_" + type));
        createTrailGameObject.GetComponent<trail_life>().init(type);
        createTrailGameObject.GetComponent<trail_life>().refresh(pos, color, time);

        return createTrailGameObject.transform;
    }

    public static GameObject createNewTrail(int type)
    {
        GameObject trail_go = (GameObject)Instantiate(Resources.Load("prefabs/trails/trail_" + type));
        trail_go.GetComponent<trail_life>().init(type);

        return trail_go;
    }

    static Transform createEnemyTransform;
    static GameObject createEnemyGameObject;

    /// <summary>
    /// type 0 searches tanks, 1 searches planes, and any other value searches ships. subType is the
    /// index inside that root: below 20, 12 or 9 respectively.
    /// </summary>
    public static Transform createEnemy(int type, int subType, float lives, float speed, int price, int numRoad)
    {
        if (type == 0)  //tank
        {
            createEnemyTransform = getObject(tanks, subType);
        }
        else if (type == 1)  //plane
        {
            createEnemyTransform = getObject(planes, subType);
        }
        else    //ship
        {
            createEnemyTransform = getObject(ships, subType);
        }

        if (createEnemyTransform != null)
        {
            createEnemyTransform.GetComponent<enemies_controller>().refresh(numRoad, lives, speed, price);
            return createEnemyTransform;
        }

        // The same three-way test is repeated on a miss so that the prefab folder matches the root
        // that was searched.
        if (type == 0)  //tank
        {
            createEnemyGameObject = (GameObject)Instantiate(Resources.Load("prefabs/tanks/tank_" + subType));
        }
        else if (type == 1)  //plane
        {
            createEnemyGameObject = (GameObject)Instantiate(Resources.Load("prefabs/planes/plane_" + subType));
        }
        else    //ship
        {
            createEnemyGameObject = (GameObject)Instantiate(Resources.Load("prefabs/ships/ship_" + subType));
        }

        // init receives only subType, so this call does not tell the controller which of the three
        // kinds it is.
        createEnemyGameObject.GetComponent<enemies_controller>().init(subType);
        createEnemyGameObject.GetComponent<enemies_controller>().refresh(numRoad, lives, speed, price);

        return createEnemyGameObject.transform;
    }

    /// <summary>
    /// Uses the same type mapping as createEnemy but only loads and initializes, without a road,
    /// lives, speed or price.
    /// </summary>
    public static GameObject createNewEnemy(int type, int subType)
    {
        GameObject enemy;

        if (type == 0)  //tank
        {
            enemy = (GameObject)Instantiate(Resources.Load("prefabs/tanks/tank_" + subType));
        }
        else if (type == 1)  //plane
        {
            enemy = (GameObject)Instantiate(Resources.Load("prefabs/planes/plane_" + subType));
        }
        else    //ship
        {
            enemy = (GameObject)Instantiate(Resources.Load("prefabs/ships/ship_" + subType));
        }

        enemy.GetComponent<enemies_controller>().init(subType);

        return enemy;
    }

    /// <summary>
    /// Scratch fields for the single-index getObject; shared by every caller because they are
    /// static.
    /// </summary>
    static Transform getChildGetObjectTransform_0;
    static Transform returnChildGetObjectTransform_0;

    /// <summary>
    /// Scans group idChild under the given root in child order and returns the first child whose
    /// own active flag is off. Only activeSelf is checked, so the parent's state does not matter.
    /// It returns null when all children are active or the group is empty, and the scan grows with
    /// the group's size.
    /// </summary>
    public static Transform getObject(Transform transform, int idChild)
    {
        getChildGetObjectTransform_0 = transform.GetChild(idChild);

        for (int i = 0; i < getChildGetObjectTransform_0.childCount; i++)
        {
            returnChildGetObjectTransform_0 = getChildGetObjectTransform_0.GetChild(i);

            if (returnChildGetObjectTransform_0.gameObject.activeSelf == false)
            {
                return returnChildGetObjectTransform_0;
            }
        }

        return null;
    }

    static Transform getChildGetObjectFastTransform_0;
    static Transform returnChildGetObjectFastTransform_0;

    /// <summary>
    /// A round-robin form of getObject, used for trails. The cursor trailCurrentId[idChild] is
    /// wrapped to 0 once it reaches childCount. The scan runs from the cursor to the end and then
    /// from 0 up to the cursor, and a hit adds one to the cursor instead of moving it past the
    /// child found.
    /// </summary>
    public static Transform getObjectFast(Transform transform, int idChild)   //ищет полностью
    {
        getChildGetObjectFastTransform_0 = transform.GetChild(idChild);

        if (trailCurrentId[idChild] >= getChildGetObjectFastTransform_0.childCount)
            trailCurrentId[idChild] = 0;

        for (int i = trailCurrentId[idChild]; i < getChildGetObjectFastTransform_0.childCount; i++)
        {
            returnChildGetObjectFastTransform_0 = getChildGetObjectFastTransform_0.GetChild(i);

            if (returnChildGetObjectFastTransform_0.gameObject.activeSelf == false)
            {
                // Example: with 5 children, cursor 1, children 1 and 2 active and child 3
                // inactive, child 3 is returned and the cursor becomes 2, so the next search
                // starts at child 2.
                trailCurrentId[idChild]++;
                return returnChildGetObjectFastTransform_0;
            }
        }

        // This second pass covers the children before the cursor that the first pass skipped;
        // together, the two passes visit each child once.
        for (int i = 0; i < trailCurrentId[idChild]; i++)
        {
            returnChildGetObjectFastTransform_0 = getChildGetObjectFastTransform_0.GetChild(i);

            if (returnChildGetObjectFastTransform_0.gameObject.activeSelf == false)
            {
                // A hit here also adds one to the cursor, even though the child found lies before
                // it.
                trailCurrentId[idChild]++;
                return returnChildGetObjectFastTransform_0;
            }
        }

        // Reached only when every child in the group is active or the group is empty; createTrail
        // then loads a new trail prefab.
        return null;
    }
    
    static Transform getChildGetObjectTransform_1;
    static Transform returnChildGetObjectTransform_1;

    /// <summary>
    /// Chooses one group at random in [idChildMin, idChildMax) and scans only that group. Free
    /// instances in the other groups of the range are not tried, so null means only that this one
    /// group is fully active.
    /// </summary>
    public static Transform getObject(Transform transform, int idChildMin, int idChildMax)
    {
        var v = Random.Range(idChildMin, idChildMax);
        getChildGetObjectTransform_1 = transform.GetChild(v);

        for (int i = 0; i < getChildGetObjectTransform_1.childCount; i++)
        {
            returnChildGetObjectTransform_1 = getChildGetObjectTransform_1.GetChild(i);

            if (returnChildGetObjectTransform_1.gameObject.activeSelf == false)
            {
                return returnChildGetObjectTransform_1;
            }
        }

        return null;
    }
}
