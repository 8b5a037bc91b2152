/*
 * Runs one placed tower in a 2D Unity scene: it sizes and places the tower, picks an enemy in
 * range, turns toward it and fires, earns experience stars, and handles clicks, upgrades, selling,
 * timed bonuses and saving to prefs. Setup is two calls in a fixed order. init parents the tower,
 * builds the radius ring and interface children, and measures the click bound. setParameters then
 * fills in stats and XP state and builds the per-trail search orders, so it depends on the
 * transform, type and level that init stores. Each frame, Update either scans the static enemy
 * lists of plane_controller, ship_controller and tank_controller or keeps attacking the current
 * target. Damage and fire rate are rebuilt from damage0 and vFire0 times the XP multiplier
 * whenever XP changes or a bonus ends. One static tower_menu is shared by all instances and
 * receives the tower that was clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base MonoBehaviour whose virtual members (init, setParameters, CreateInterface, searchTarget,
/// attackTarget, fire, ActivateBonus and the amount getters) can be overridden per tower kind; type
/// picks the row of level_loader.towerParametrs and level the entry within it.
/// </summary>
public class tower_controller : MonoBehaviour
{
    /// <summary>
    /// World-space distance from the sprite pivot to its far horizontal edge, scaled by
    /// TOWER_SCALE; setupBound computes it, the bound ring is sized from it, and
    /// OnMouseDownNoCollider uses it as the click radius.
    /// </summary>
    protected float rBoundTower;
    /// <summary>
    /// Seconds left before another shot is allowed; timeShootUpdate counts it down and attackTarget
    /// fires only once it is zero or below, and this class itself only ever sets it to 0.
    /// </summary>
    protected float timeShoot;

    /// <summary>
    /// A null targetTransform is what makes Update search instead of attack; the GameObject and
    /// enemies_controller are cached alongside it when searchTarget picks a target.
    /// </summary>
    protected Transform targetTransform;
    protected GameObject targetGameObject;
    protected enemies_controller targetController;
    protected int price;
    /// <summary>
    /// r is the attack range; sqR and sqRFirstSearch are squared so range checks compare
    /// sqrMagnitude without a square root, and rFirstSearch is r times koefFirstSearch, e.g. r 100
    /// gives 90 and 8100.
    /// </summary>
    protected float r, damage, vFire, vBullet, sqR, rFirstSearch, sqRFirstSearch;
    /// <summary>
    /// Base damage and fire rate captured after SetWarParametrsWithAbility runs; every XP recompute
    /// and bonus removal starts from these, so they must never hold XP or bonus multipliers.
    /// </summary>
    protected float damage0, vFire0;

    /// <summary>
    /// Cached own transform assigned in init; nearly every method reads it, so init must run before
    /// the others.
    /// </summary>
    protected Transform cashTransform;

    /// <summary>
    /// When true, setParameters builds airOrder and searchTarget scans planes ahead of ships and
    /// tanks; when false, airOrder is not built and planes are never considered.
    /// </summary>
    public bool isAirTypeTargetFind;

    /// <summary>
    /// type and level index level_loader.towerParametrs[type][level] for stats, experience base and
    /// upgrade data; type 7 also turns on the minimum-range search and the inner ring in
    /// setupRadius.
    /// </summary>
    protected int type;
    protected int level;

    /// <summary>
    /// Selection bound child found by name in setupBound and scaled to the tower's footprint;
    /// visibleBound toggles it.
    /// </summary>
    private Transform bound;
    /// <summary>
    /// Public, but setupRadius overwrites it with the inner "radius" child of the ring that init
    /// instantiates; its parent carries the Animator that setParameters, updateLevel and
    /// deleteTower drive.
    /// </summary>
    public Transform radius;
    public Sprite fullSprite;

    /// <summary>
    /// Static, so the scene lookup in init happens only for the first tower, and every later tower
    /// reuses the same menu.
    /// </summary>
    private static tower_menu towerMenu;

    /// <summary>
    /// Set by setupRadius so repeated setParameters calls on this instance do not look up and
    /// rescale the ring again.
    /// </summary>
    private bool isSetupRadius;
    public List<GameObject> effects;

    /// <summary>
    /// Base sprite kept at its initial world angle angTowerBase while the tower transform rotates
    /// toward targets; InterfaceUpdate reapplies that angle every frame.
    /// </summary>
    public Transform towerBase;
    protected float angTowerBase;

    /// <summary>
    /// Stars earned so far; CountExpirience caps them at 16, at maxStars, and below 2 * (level + 1)
    /// for the current level.
    /// </summary>
    protected int starsCurrent;
    protected int maxStars;
    protected int levelXpDamage;
    protected int levelXpSpeed;
    /// <summary>
    /// Experience collected toward the next star; maxExpirience is the threshold, which grows by
    /// COEFEXP per star already earned.
    /// </summary>
    protected float expirienceCurrent;
    protected float maxExpirience;
    public TowerInterfaceController towerInterface;
    public TowerInterfaceLevelUpSign towerInterfaceLevelUpSign;
    private Transform towerInterfaceTransform;
    private Transform towerInterfaceLevelUpSignTransform;

    /// <summary>
    /// Normalising limits for the UI amount getters, so a damage of 6000 or a fire rate of 10 reads
    /// as 1.0.
    /// </summary>
    protected float maxSpeed = 10;
    protected float maxDamage = 6000;
    /// <summary>
    /// Turn rate in degrees per second used by attackTarget with Quaternion.RotateTowards.
    /// </summary>
    protected float rotateSpeed = 240;
    /// <summary>
    /// Each XP step adds this many percent to the base value, e.g. three damage steps give damage0
    /// * 1.15.
    /// </summary>
    protected float percentIncreaseForOneXpUpdate = 5;

    /// <summary>
    /// Passed to tower_menu.setTower on every selection; this class never changes it, so only
    /// derived classes or the inspector set it.
    /// </summary>
    protected bool isOnlyDamageXpUpdate;

    /// <summary>
    /// Uniform scale given to every tower in init; child UI elements are scaled by its inverse so
    /// that they keep world size 1.
    /// </summary>
    public static float TOWER_SCALE = 0.9f;
    public static Vector3 TOWER_SCALE_VECTOR = new Vector3(TOWER_SCALE, TOWER_SCALE, 1);

    /// <summary>
    /// Bonus kinds taken by ActivateBonus and DeActivateBonus; in this class All matters only to
    /// DeActivateBonus, and Addition and Level have no effect.
    /// </summary>
    public enum Bonuses
    {
        Damage,
        Speed,
        All,
        Addition,
        Level,
        // The damage bonus as the snow, flame and lightning towers name it.
        Attack = Damage,
        EnergyX2 = Damage
    }

    /// <summary>
    /// Per-trail scan orders built by SearchOptimazeRoadOrder: x is a trail index into the matching
    /// enemy list collection and y is the flag searchTarget reads to decide whether to stop;
    /// entries are sorted nearest trail first, and trails out of reach are absent.
    /// </summary>
    protected List<Vector2> roadOrder;
    protected List<Vector2> airOrder;
    protected List<Vector2> shipOrder;

    /// <summary>
    /// Picks which stat a newly earned star raises through UpdateXpLevel: 0 is damage, 1 is fire
    /// rate, and any other value raises nothing.
    /// </summary>
    public int idAutoUpdate;

    /// <summary>
    /// Builds the scan order for one kind of trail: it collects the squared distances of trail
    /// points within r + c of the tower, keeps each trail's nearest distance, sorts trails by it,
    /// and records the trail indices in that order.
    /// </summary>
    private void SearchOptimazeRoadOrder(int type, List<List<Vector2>> trail)
    {
        // The new list is stored in the field before it is filled, and since it is the same object
        // the entries added at the end show up there; the parameter type shadows the tower's type
        // field, and values other than 0 to 2 store nothing.
        List<Vector2> lineRoadOrder = new List<Vector2>();
        switch (type)
        {
            case 0:
                roadOrder = lineRoadOrder;
                break;
            case 1:
                shipOrder = lineRoadOrder;
                break;
            case 2:
                airOrder = lineRoadOrder;
                break;
        }

        List<List<float>> dist = new List<List<float>>();

        // A margin of 50 world units beyond the range, so trails whose points sit just outside r
        // still get scanned; with r 100 the limit is 150 and its square 22500.
        float c = 50f;
        float mySq2 = (r + c) * (r + c);
        for (int i = 0; i < trail.Count; i++)
        {
            dist.Add(new List<float>());
            for (int j = 0; j < trail[i].Count; j++)
            {
                // Each Vector2 trail point widens to a Vector3 with z 0 and first passes a square
                // box of half-width r + c, which is cheaper than the distance test that follows.
                Vector3 v = trail[i][j];
                
                if (Mathf.Abs(v.x - cashTransform.position.x) < r + c)
                {
                    if (Mathf.Abs(v.y - cashTransform.position.y) < r + c)
                    {
                        // Narrowing the difference to a Vector2 drops any z offset of the tower
                        // from the distance.
                        Vector2 v2 = cashTransform.position - v;
                        float s = v2.sqrMagnitude;
                        if (s < mySq2)
                        {
                            dist[i].Add(s);
                        }
                    }
                }
            }
        }

        // Ascending sort, so index 0 of each trail is its nearest in-reach point.
        for (int i = 0; i < dist.Count; i++)
        {
            dist[i].Sort();
        }

        List<Vector2> sortList = new List<Vector2>();
        // Trails with no point in reach add no entry, so searchTarget never scans the enemies on
        // them; x holds the trail index and y its nearest squared distance.
        for (int i = 0; i < dist.Count; i++)
        {
            if (dist[i].Count > 0)
            {
                sortList.Add(new Vector2(i, dist[i][0]));
            }
        }

        // Exchange sort of trails by nearest squared distance, ascending; e.g. minima 900, 100 and
        // 400 for trails 0, 1 and 2 come out as trails 1, 2, 0.
        for (int i = 0; i < sortList.Count - 1; i++)
        {
            for (int j = i + 1; j < sortList.Count; j++)
            {
                if (sortList[i].y > sortList[j].y)
                {
                    Vector2 oldValue = sortList[i];
                    sortList[i] = sortList[j];
                    sortList[j] = oldValue;
                }
            }
        }

        float myR2 = 0;
        // Each entry's y is 1 only when the next trail's truncated nearest distance minus this
        // trail's is below myR2; searchTarget stops after a trail whose y is 0 once a target is
        // found.
        for (int i = 0; i < sortList.Count; i++)
        {
            int isNeedShip = 0;
            if (i < sortList.Count - 1)
            {
                if ((int)(sortList[i + 1].y) - (int)(sortList[i].y) < myR2)
                {
                    isNeedShip = 1;
                }
            }
            lineRoadOrder.Add(new Vector2((int)(sortList[i].x), isNeedShip));
        }
    }

    /// <summary>
    /// Applies stats to a tower that init has already set up, and must come after it because it
    /// uses cashTransform, towerBase, type and level. It also restores XP state, resets bonuses,
    /// shows the tower, and builds the per-trail search orders from the trail_make coordinates.
    /// </summary>
    public virtual void setParameters(Quaternion rotation, Vector3 pos, float r, float damage, float vFire, float vBullet, int price, int starsCurrent, int levelXpDamage, int levelXpSpeed, float expirience, float kShip)
    {
        this.r = r;
        this.damage = damage;
        this.vFire = vFire;
        this.vBullet = vBullet;
        this.price = price;
        // Squared ranges are derived here, so any later change to r must update sqR, rFirstSearch
        // and sqRFirstSearch as well.
        sqR = r * r;
        rFirstSearch = r * koefFirstSearch;
        sqRFirstSearch = rFirstSearch * rFirstSearch;

        // The derived-class hook runs before the base values are captured, so whatever it does to
        // damage or vFire becomes part of damage0 and vFire0.
        SetWarParametrsWithAbility();

        vFire0 = this.vFire;
        damage0 = this.damage;

        // Stored price is doubled for upgraded towers; e.g. a level 1 table price of 200 is stored
        // as 400, and deleteTower then refunds 200.
        if (level > 0)
        {
            this.price *= 2;
        }

        // z is forced to 0 so the tower lies in the play plane whatever z the caller passes.
        cashTransform.position = new Vector3(pos.x, pos.y, 0);
        cashTransform.rotation = rotation;

        // The base and overlay children are set to their fixed world angles right away, before the
        // first Update's InterfaceUpdate call.
        towerBase.rotation = Quaternion.Euler(0, 0, angTowerBase);
        if (towerInterface != null)
        {
            towerInterfaceTransform = towerInterface.transform;
            towerInterfaceTransform.rotation = zeroQuaterion;
            towerInterfaceLevelUpSignTransform = towerInterfaceLevelUpSign.transform;
            towerInterfaceLevelUpSignTransform.rotation = zeroQuaterion;
        }


        // Starting at 0 lets the tower fire as soon as it is aligned with its first target.
        timeShoot = 0;
        if (!isSetupRadius)
        {
            setupRadius();
        }

        this.levelXpSpeed = levelXpSpeed;
        this.levelXpDamage = levelXpDamage;
        this.starsCurrent = starsCurrent;
        expirienceCurrent = expirience;
        // Threshold for the next star, e.g. a table value of 100 with 2 stars gives 100 * 1.41^2 ≈
        // 198.8.
        maxExpirience = Mathf.Pow(COEFEXP, starsCurrent) * level_loader.towerParametrs[type][level].expirience;
        // Two stars per table level, e.g. a type with 4 levels allows up to 8 stars.
        maxStars = level_loader.towerParametrs[type].Count * 2;
        this.kShip = kShip;
        // XP steps carried over from the previous tower apply on top of the new base, e.g. 4
        // damage steps give damage0 * 1.20.
        this.damage = damage0 * (1 + percentIncreaseForOneXpUpdate * levelXpDamage / 100);
        this.vFire = vFire0 * (1 + percentIncreaseForOneXpUpdate * levelXpSpeed / 100);
        if (towerInterface != null)
        {
            towerInterface.SetMaxParametrs(maxStars, maxExpirience);
            towerInterface.SetCurrentParametrs(starsCurrent, expirience, true);
        }
        // Recomputes both stats from the base and XP values, which clears any doubling left by
        // ActivateBonus.
        DeActivateBonus(Bonuses.All);

        gameObject.SetActive(true);
        // Sets the ring's Animator "show" flag to false; updateLevel and deleteTower set it to
        // true on the tower they retire.
        radius.parent.GetComponent<Animator>().SetBool("show", false);

        // The orders depend on the position set above, so they must be built after it; airOrder is
        // built only when the tower targets air.
        SearchOptimazeRoadOrder(0, trail_make.coordinateRoadTrail);
        SearchOptimazeRoadOrder(1, trail_make.coordinateShipTrail);
        if (isAirTypeTargetFind)
        {
            SearchOptimazeRoadOrder(2, trail_make.coordinateAirTrail);
        }

        // Runs on every setParameters call that lands on type 7 at level 4.
        if (type == 7 && level == 4)
        {
            GPSManager.OpenAtom();
        }

        // From level id 2 on, one hint message per tower type is shown, and the pref written
        // afterwards keeps it from showing again.
        if (PreLoadSceneController.idLevel >= 2)
        {
            if (type == 1)
            {
                if (!PrefManager.HasPref(PrefManager.AdviceGameAir_Rocket))
                {
                    // The message panel and all its children are deactivated first, so only the
                    // chosen message is active when the panel is turned back on.
                    GameObject message = GameObject.Find("Interface Camera/Canvas/Panel_up").transform.Find("TextMessage/PlayerMaxLevel").gameObject;
                    message.transform.parent.gameObject.SetActive(false);
                    for (int i = 0; i < message.transform.parent.childCount; i++)
                    {
                        message.transform.parent.GetChild(i).gameObject.SetActive(false);
                    }

                    message.SetActive(true);
                    message.transform.parent.gameObject.SetActive(true);

                    PrefManager.SetPref(PrefManager.AdviceGameAir_Rocket, 1);
                }                
            }
            else
            {
                if (type == 3)
                {
                    if (!PrefManager.HasPref(PrefManager.AdviceGameAir_Sniper))
                    {
                        GameObject message = GameObject.Find("Interface Camera/Canvas/Panel_up").transform.Find("TextMessage/NotMoney").gameObject;
                        message.transform.parent.gameObject.SetActive(false);
                        for (int i = 0; i < message.transform.parent.childCount; i++)
                        {
                            message.transform.parent.GetChild(i).gameObject.SetActive(false);
                        }

                        message.SetActive(true);
                        message.transform.parent.gameObject.SetActive(true);

                        PrefManager.SetPref(PrefManager.AdviceGameAir_Sniper, 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Defaults to 1 and is replaced by the value given to setParameters; both save methods write
    /// it.
    /// </summary>
    protected float kShip = 1;

    /// <summary>
    /// Raises one XP stat by a step and rebuilds it from the base rather than compounding, e.g.
    /// from 2 to 3 speed steps vFire goes from vFire0 * 1.10 to vFire0 * 1.15; this also drops any
    /// ActivateBonus doubling on that stat.
    /// </summary>
    public void UpdateXpLevel(int bonus)
    {
        switch(bonus)
        {
            case 0:
                levelXpDamage++;
                damage = damage0 * (1 + percentIncreaseForOneXpUpdate * levelXpDamage / 100);
                break;
            case 1:
                levelXpSpeed++;
                vFire = vFire0 * (1 + percentIncreaseForOneXpUpdate * levelXpSpeed / 100);
                break;
        }
    }

    /// <summary>
    /// Empty hook called inside setParameters after the raw stats are set and before the base
    /// values are captured.
    /// </summary>
    protected virtual void SetWarParametrsWithAbility()
    {

    }

    /// <summary>
    /// First step of setup. It caches the transform, groups the tower under level_factory.towers by
    /// type and level, applies TOWER_SCALE, and instantiates the radius ring. It then sizes the
    /// click bound, finds the shared menu once, records the base angle, and builds the interface.
    /// </summary>
    public virtual void init(int type, int level)
    {
        cashTransform = transform;
        // Reparenting happens before the ring and interface are created, so they are attached
        // under the tower in its final place in the hierarchy.
        cashTransform.parent = level_factory.towers.GetChild(type).GetChild(level);
        cashTransform.localScale = TOWER_SCALE_VECTOR;
        timeShoot = 0;
        this.type = type;
        this.level = level;
        // SetParent with its default keeps the instance's world scale, so the tower's 0.9 scale
        // does not shrink the ring; x and y follow the tower while z stays as in the prefab.
        GameObject radius = (GameObject)Instantiate(Resources.Load("prefabs/interface/game/radius"));
        radius.transform.SetParent(cashTransform);
        radius.transform.position = new Vector3(cashTransform.position.x, cashTransform.position.y, radius.transform.position.z);
        // setupRadius later finds this object by the name "radius", so the name must not change.
        radius.name = "radius";
        setupBound();
        if (towerMenu == null)
        {
            towerMenu = GameObject.Find("Tower_menu").GetComponent<tower_menu>();
        }

        // Captured before any rotation toward targets, so the base keeps the angle it had when
        // placed.
        angTowerBase = towerBase.eulerAngles.z;
        CreateInterface();
    }

    /// <summary>
    /// Instantiates the stats overlay and level-up sign as children centred on the tower, keeping
    /// each prefab's own z.
    /// </summary>
    protected virtual void CreateInterface()
    {
        GameObject interfaceGameObject = (GameObject)Instantiate(Resources.Load("prefabs/interface/game/Tower Interface v2"));
        towerInterface = interfaceGameObject.GetComponent<TowerInterfaceController>();
        interfaceGameObject.transform.parent = cashTransform;
        interfaceGameObject.transform.localPosition = new Vector3(0, 0, interfaceGameObject.transform.position.z);
        // Inverse of the tower scale, about 1.111, so the overlays show at world scale 1 inside
        // the 0.9-scaled tower.
        float scaleTower = (1f / TOWER_SCALE_VECTOR.x);
        interfaceGameObject.transform.localScale = new Vector3(scaleTower, scaleTower, 1);

        GameObject levelUpSignGameObject = (GameObject)Instantiate(Resources.Load("prefabs/interface/game/Tower Interface LevelUp Sign"));
        towerInterfaceLevelUpSign = levelUpSignGameObject.GetComponent<TowerInterfaceLevelUpSign>();
        towerInterfaceLevelUpSign.transform.parent = cashTransform;
        towerInterfaceLevelUpSign.transform.localPosition = new Vector3(0, 0, levelUpSignGameObject.transform.position.z);
        towerInterfaceLevelUpSign.transform.localScale = new Vector3(scaleTower, scaleTower, 1);
    }

    /// <summary>
    /// While the game is playing, runs one search or one attack step, then the fire timer and the
    /// overlay rotations; click handling runs even when not playing and applies its own pause
    /// checks.
    /// </summary>
    protected virtual void Update()
    {
        if (GameParametrs.ISPLAY)
        {
            if (targetTransform == null)
            {
                searchTarget();
            }
            else
            {
                attackTarget();
            }
            timeShootUpdate();
            InterfaceUpdate();
        }
        OnMouseDownNoCollider();
    }

    /// <summary>
    /// Children inherit the tower's rotation toward targets, so their world rotations are reset
    /// every frame to keep the base and overlays upright.
    /// </summary>
    protected void InterfaceUpdate()
    {
        towerBase.rotation = Quaternion.Euler(0, 0, angTowerBase);
        if (towerInterface != null)
        {
            towerInterfaceTransform.rotation = zeroQuaterion;
            towerInterfaceLevelUpSignTransform.rotation = zeroQuaterion;
        }
    }

    /// <summary>
    /// Adds damage dealt as experience while stars are below 16, below maxStars and below 2 *
    /// (level + 1). When the total passes the threshold, it grants a star, raises the threshold,
    /// applies the auto upgrade, and shows the XP hint once.
    /// </summary>
    public virtual void CountExpirience(float damage)
    {
        if (starsCurrent < 16)
        {
            if (starsCurrent < maxStars)
            {
                if (starsCurrent < 2 * (level + 1))
                {
                    expirienceCurrent += damage;
                    // Overflow beyond the threshold is discarded, e.g. 95 of 100 plus 20 damage
                    // gives 115, which resets to 0 rather than 15.
                    if (expirienceCurrent > maxExpirience)
                    {
                        expirienceCurrent = 0;
                        if (starsCurrent < maxStars)
                        {
                            starsCurrent++;
                            // New threshold for the next star, e.g. a base of 100 rising from 1 to
                            // 2 stars goes from 141 to about 198.8.
                            maxExpirience = Mathf.Pow(COEFEXP, starsCurrent) * level_loader.towerParametrs[type][level].expirience;
                            if (towerInterface != null)
                            {
                                towerInterface.SetMaxParametrs(maxStars, maxExpirience);
                            }
                            // Each new star raises the stat chosen by idAutoUpdate.
                            UpdateXpLevel(idAutoUpdate);
                            if (!PrefManager.HasPref(PrefManager.AdviceGameXP))
                            {
                                GameObject message = GameObject.Find("Interface Camera/Canvas/Panel_up").transform.Find("TextMessage/TowerSpeedLevel").gameObject;
                                message.transform.parent.gameObject.SetActive(false);
                                for (int i = 0; i < message.transform.parent.childCount; i++)
                                {
                                    message.transform.parent.GetChild(i).gameObject.SetActive(false);
                                }

                                message.SetActive(true);
                                message.transform.parent.gameObject.SetActive(true);

                                PrefManager.SetPref(PrefManager.AdviceGameXP, 1);
                            }
                        }
                    }
                    // The overlay gets the new values after every hit that counts, whether or not
                    // a star was earned.
                    if (towerInterface != null)
                    {
                        towerInterface.SetCurrentParametrs(starsCurrent, expirienceCurrent, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts the shot delay down by frame time; it can go slightly below zero, which attackTarget
    /// treats the same as zero.
    /// </summary>
    protected virtual void timeShootUpdate()
    {
        if (timeShoot > 0)
        {
            timeShoot -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Throttle for searchTarget: a search runs only when rateCountSearch equals rateCountSearch0,
    /// and the counter cycles 2, 0, 1, 2, so with both at 2 it searches on the first call and then
    /// on every third call.
    /// </summary>
    protected int rateCountSearch0 = 2;
    protected int rateCountSearch = 2;
    /// <summary>
    /// Chooses a target by kind: planes first if isAirTypeTargetFind, then ships, then road tanks,
    /// each kind scanned only while nothing is found. For each trail in the built order it tries
    /// the 0.9 range first and then the full range. It picks the in-range enemy needing the
    /// smallest turn from the tower's current facing, not the nearest one.
    /// </summary>
    protected virtual void searchTarget()
    {
        // Type 7 uses a copy of the same search that also skips enemies inside
        // tower7_controller.unRadiusValue.
        if (type != 7)
        {
            if (rateCountSearch0 == rateCountSearch)
            {
                if (isAirTypeTargetFind)
                {
                    // minSearch is the squared range limit and is never lowered by a hit, while
                    // 361 exceeds any possible angle difference (0 to 180), so the first candidate
                    // always takes the spot.
                    minSearch = sqRFirstSearch;
                    minAngSearch = 361;
                    for (int i = 0; i < airOrder.Count; i++)
                    {
                        // Enemies are scanned from the end of each trail's list, and null slots
                        // are skipped.
                        for (int j = plane_controller.currentRoadPlanes[(int)(airOrder[i].x)].Count - 1; j >= 0; j--)
                        {
                            if (plane_controller.currentRoadPlanes[(int)(airOrder[i].x)][j] != null)
                            {
                                currentSearchTransform = plane_controller.currentRoadPlanes[(int)(airOrder[i].x)][j];
                                // Square box test on x and y before the squared-distance test, so
                                // most far enemies are rejected without a multiply.
                                if (Mathf.Abs(currentSearchTransform.position.x - cashTransform.position.x) < rFirstSearch)
                                {
                                    if (Mathf.Abs(currentSearchTransform.position.y - cashTransform.position.y) < rFirstSearch)
                                    {
                                        distSearch = (cashTransform.position - currentSearchTransform.position).sqrMagnitude;
                                        if (distSearch < minSearch)
                                        {
                                            // Bearing from tower to enemy in degrees, moved into 0
                                            // to 360 by adding 360 when negative.
                                            tankAng = Mathf.Atan2(currentSearchTransform.position.y - cashTransform.position.y, currentSearchTransform.position.x - cashTransform.position.x) * 180 / Mathf.PI;
                                            if (tankAng < 0)
                                            {
                                                tankAng += 360;
                                            }
                                            towerAng = cashTransform.eulerAngles.z;
                                            if (towerAng < 0)
                                            {
                                                towerAng += 360;
                                            }

                                            // Difference folded into 0 to 180, e.g. facing 350
                                            // with an enemy at 10 gives -340, then 20, while an
                                            // enemy at 200 gives 210, then 150, so the one at 10
                                            // is chosen.
                                            angSearch = tankAng - towerAng;
                                            if (angSearch < 0)
                                            {
                                                angSearch += 360;
                                            }
                                            if (angSearch > 180)
                                            {
                                                angSearch = 360 - angSearch;
                                            }

                                            if (angSearch < minAngSearch)
                                            {
                                                minAngSearch = angSearch;
                                                targetTransform = currentSearchTransform;
                                                isNeedkShip = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Fallback pass over the same trail with the full range r, only when the
                        // 0.9 range found nothing.
                        if (targetTransform == null)
                        {
                            minSearch = sqR;
                            minAngSearch = 361;
                            for (int j = plane_controller.currentRoadPlanes[(int)(airOrder[i].x)].Count - 1; j >= 0; j--)
                            {
                                if (plane_controller.currentRoadPlanes[(int)(airOrder[i].x)][j] != null)
                                {
                                    currentSearchTransform = plane_controller.currentRoadPlanes[(int)(airOrder[i].x)][j];
                                    if (Mathf.Abs(currentSearchTransform.position.x - cashTransform.position.x) < r)
                                    {
                                        if (Mathf.Abs(currentSearchTransform.position.y - cashTransform.position.y) < r)
                                        {
                                            distSearch = (cashTransform.position - currentSearchTransform.position).sqrMagnitude;
                                            if (distSearch < minSearch)
                                            {
                                                tankAng = Mathf.Atan2(currentSearchTransform.position.y - cashTransform.position.y, currentSearchTransform.position.x - cashTransform.position.x) * 180 / Mathf.PI;
                                                if (tankAng < 0)
                                                {
                                                    tankAng += 360;
                                                }
                                                towerAng = cashTransform.eulerAngles.z;
                                                if (towerAng < 0)
                                                {
                                                    towerAng += 360;
                                                }

                                                angSearch = tankAng - towerAng;
                                                if (angSearch < 0)
                                                {
                                                    angSearch += 360;
                                                }
                                                if (angSearch > 180)
                                                {
                                                    angSearch = 360 - angSearch;
                                                }

                                                if (angSearch < minAngSearch)
                                                {
                                                    minAngSearch = angSearch;
                                                    targetTransform = currentSearchTransform;
                                                    isNeedkShip = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // A trail whose flag is 0 ends the scan once a target exists; otherwise
                        // later trails are scanned too, and an enemy there replaces the target
                        // only with a smaller angle, since minAngSearch is kept.
                        if (airOrder[i].y == 0)
                        {
                            if (targetTransform != null)
                            {
                                break;
                            }
                        }
                    }
                }

                // Ships are searched only if no plane was chosen; a hit here marks isNeedkShip
                // true.
                if (targetTransform == null)
                {
                    minSearch = sqRFirstSearch;
                    minAngSearch = 361;
                    for (int i = 0; i < shipOrder.Count; i++)
                    {
                        for (int j = ship_controller.currentRoadShips[(int)(shipOrder[i].x)].Count - 1; j >= 0; j--)
                        {
                            if (ship_controller.currentRoadShips[(int)(shipOrder[i].x)][j] != null)
                            {
                                currentSearchTransform = ship_controller.currentRoadShips[(int)(shipOrder[i].x)][j];
                                if (Mathf.Abs(currentSearchTransform.position.x - cashTransform.position.x) < rFirstSearch)
                                {
                                    if (Mathf.Abs(currentSearchTransform.position.y - cashTransform.position.y) < rFirstSearch)
                                    {
                                        distSearch = (cashTransform.position - currentSearchTransform.position).sqrMagnitude;
                                        if (distSearch < minSearch)
                                        {
                                            tankAng = Mathf.Atan2(currentSearchTransform.position.y - cashTransform.position.y, currentSearchTransform.position.x - cashTransform.position.x) * 180 / Mathf.PI;
                                            if (tankAng < 0)
                                            {
                                                tankAng += 360;
                                            }
                                            towerAng = cashTransform.eulerAngles.z;
                                            if (towerAng < 0)
                                            {
                                                towerAng += 360;
                                            }

                                            angSearch = tankAng - towerAng;
                                            if (angSearch < 0)
                                            {
                                                angSearch += 360;
                                            }
                                            if (angSearch > 180)
                                            {
                                                angSearch = 360 - angSearch;
                                            }

                                            if (angSearch < minAngSearch)
                                            {
                                                minAngSearch = angSearch;
                                                targetTransform = currentSearchTransform;
                                                isNeedkShip = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (targetTransform == null)
                        {
                            minSearch = sqR;
                            minAngSearch = 361;
                            for (int j = ship_controller.currentRoadShips[(int)(shipOrder[i].x)].Count - 1; j >= 0; j--)
                            {
                                if (ship_controller.currentRoadShips[(int)(shipOrder[i].x)][j] != null)
                                {
                                    currentSearchTransform = ship_controller.currentRoadShips[(int)(shipOrder[i].x)][j];
                                    if (Mathf.Abs(currentSearchTransform.position.x - cashTransform.position.x) < r)
                                    {
                                        if (Mathf.Abs(currentSearchTransform.position.y - cashTransform.position.y) < r)
                                        {
                                            distSearch = (cashTransform.position - currentSearchTransform.position).sqrMagnitude;
                                            if (distSearch < minSearch)
                                            {
                                                tankAng = Mathf.Atan2(currentSearchTransform.position.y - cashTransform.position.y, currentSearchTransform.position.x - cashTransform.position.x) * 180 / Mathf.PI;
                                                if (tankAng < 0)
                                                {
                                                    tankAng += 360;
                                                }
                                                towerAng = cashTransform.eulerAngles.z;
                                                if (towerAng < 0)
                                                {
                                                    towerAng += 360;
                                                }

                                                angSearch = tankAng - towerAng;
                                                if (angSearch < 0)
                                                {
                                                    angSearch += 360;
                                                }
                                                if (angSearch > 180)
                                                {
                                                    angSearch = 360 - angSearch;
                                                }

                                                if (angSearch < minAngSearch)
                                                {
                                                    minAngSearch = angSearch;
                                                    targetTransform = currentSearchTransform;
                                                    isNeedkShip = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (shipOrder[i].y == 0)
                        {
                            if (targetTransform != null)
                            {
                                break;
                            }
                        }
                    }
                }

                // Road tanks are the last choice, searched only when no plane or ship was found.
                if (targetTransform == null)
                {
                    minSearch = sqRFirstSearch;
                    minAngSearch = 361;
                    for (int i = 0; i < roadOrder.Count; i++)
                    {
                        for (int j = tank_controller.currentRoadTanks[(int)(roadOrder[i].x)].Count - 1; j >= 0; j--)
                        {
                            if (tank_controller.currentRoadTanks[(int)(roadOrder[i].x)][j] != null)
                            {
                                currentSearchTransform = tank_controller.currentRoadTanks[(int)(roadOrder[i].x)][j];
                                if (Mathf.Abs(currentSearchTransform.position.x - cashTransform.position.x) < rFirstSearch)
                                {
                                    if (Mathf.Abs(currentSearchTransform.position.y - cashTransform.position.y) < rFirstSearch)
                                    {
                                        distSearch = (cashTransform.position - currentSearchTransform.position).sqrMagnitude;
                                        if (distSearch < minSearch)
                                        {
                                            tankAng = Mathf.Atan2(currentSearchTransform.position.y - cashTransform.position.y, currentSearchTransform.position.x - cashTransform.position.x) * 180 / Mathf.PI;
                                            if (tankAng < 0)
                                            {
                                                tankAng += 360;
                                            }
                                            towerAng = cashTransform.eulerAngles.z;
                                            if (towerAng < 0)
                                            {
                                                towerAng += 360;
                                            }

                                            angSearch = tankAng - towerAng;
                                            if (angSearch < 0)
                                            {
                                                angSearch += 360;
                                            }
                                            if (angSearch > 180)
                                            {
                                                angSearch = 360 - angSearch;
                                            }

                                            if (angSearch < minAngSearch)
                                            {
                                                minAngSearch = angSearch;
                                                targetTransform = currentSearchTransform;
                                                isNeedkShip = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (targetTransform == null)
                        {
                            minSearch = sqR;
                            minAngSearch = 361;
                            for (int j = tank_controller.currentRoadTanks[(int)(roadOrder[i].x)].Count - 1; j >= 0; j--)
                            {
                                if (tank_controller.currentRoadTanks[(int)(roadOrder[i].x)][j] != null)
                                {
                                    currentSearchTransform = tank_controller.currentRoadTanks[(int)(roadOrder[i].x)][j];
                                    if (Mathf.Abs(currentSearchTransform.position.x - cashTransform.position.x) < r)
                                    {
                                        if (Mathf.Abs(currentSearchTransform.position.y - cashTransform.position.y) < r)
                                        {
                                            distSearch = (cashTransform.position - currentSearchTransform.position).sqrMagnitude;
                                            if (distSearch < minSearch)
                                            {
                                                tankAng = Mathf.Atan2(currentSearchTransform.position.y - cashTransform.position.y, currentSearchTransform.position.x - cashTransform.position.x) * 180 / Mathf.PI;
                                                if (tankAng < 0)
                                                {
                                                    tankAng += 360;
                                                }
                                                towerAng = cashTransform.eulerAngles.z;
                                                if (towerAng < 0)
                                                {
                                                    towerAng += 360;
                                                }

                                                angSearch = tankAng - towerAng;
                                                if (angSearch < 0)
                                                {
                                                    angSearch += 360;
                                                }
                                                if (angSearch > 180)
                                                {
                                                    angSearch = 360 - angSearch;
                                                }

                                                if (angSearch < minAngSearch)
                                                {
                                                    minAngSearch = angSearch;
                                                    targetTransform = currentSearchTransform;
                                                    isNeedkShip = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (roadOrder[i].y == 0)
                        {
                            if (targetTransform != null)
                            {
                                break;
                            }
                        }
                    }
                }

                // The GameObject and enemies_controller are cached once per new target, so
                // attackTarget can check activeSelf without a lookup each frame.
                if (targetTransform != null)
                {
                    targetGameObject = targetTransform.gameObject;
                    targetController = targetTransform.GetComponent<enemies_controller>();
                }
            }
            // Advance the throttle counter on every call, searching or not; it wraps to 0 after
            // passing rateCountSearch0.
            rateCountSearch++;
            if (rateCountSearch > rateCountSearch0)
            {
                rateCountSearch = 0;
            }
        }
        //7 type
        else
        {
            // Squared inner radius for type 7 candidates, which must be strictly farther than
            // this, e.g. unRadiusValue 30 gives 900, so an enemy at distance 25 is skipped and one
            // at 40 can be chosen.
            float unMinSearch2 = tower7_controller.unRadiusValue * tower7_controller.unRadiusValue;
            if (rateCountSearch0 == rateCountSearch)
            {
                if (isAirTypeTargetFind)
                {
                    minSearch = sqRFirstSearch;
                    minAngSearch = 361;
                    for (int i = 0; i < airOrder.Count; i++)
                    {
                        for (int j = plane_controller.currentRoadPlanes[(int)(airOrder[i].x)].Count - 1; j >= 0; j--)
                        {
                            if (plane_controller.currentRoadPlanes[(int)(airOrder[i].x)][j] != null)
                            {
                                currentSearchTransform = plane_controller.currentRoadPlanes[(int)(airOrder[i].x)][j];
                                if (Mathf.Abs(currentSearchTransform.position.x - cashTransform.position.x) < rFirstSearch)
                                {
                                    if (Mathf.Abs(currentSearchTransform.position.y - cashTransform.position.y) < rFirstSearch)
                                    {
                                        distSearch = (cashTransform.position - currentSearchTransform.position).sqrMagnitude;
                                        if (distSearch < minSearch && distSearch > unMinSearch2)
                                        {
                                            tankAng = Mathf.Atan2(currentSearchTransform.position.y - cashTransform.position.y, currentSearchTransform.position.x - cashTransform.position.x) * 180 / Mathf.PI;
                                            if (tankAng < 0)
                                            {
                                                tankAng += 360;
                                            }
                                            towerAng = cashTransform.eulerAngles.z;
                                            if (towerAng < 0)
                                            {
                                                towerAng += 360;
                                            }

                                            angSearch = tankAng - towerAng;
                                            if (angSearch < 0)
                                            {
                                                angSearch += 360;
                                            }
                                            if (angSearch > 180)
                                            {
                                                angSearch = 360 - angSearch;
                                            }

                                            if (angSearch < minAngSearch)
                                            {
                                                minAngSearch = angSearch;
                                                targetTransform = currentSearchTransform;
                                                isNeedkShip = false;
                                            }
                                        }
                                    }

                                }
                            }
                        }
                        if (targetTransform == null)
                        {
                            minSearch = sqR;
                            minAngSearch = 361;
                            for (int j = plane_controller.currentRoadPlanes[(int)(airOrder[i].x)].Count - 1; j >= 0; j--)
                            {
                                if (plane_controller.currentRoadPlanes[(int)(airOrder[i].x)][j] != null)
                                {
                                    currentSearchTransform = plane_controller.currentRoadPlanes[(int)(airOrder[i].x)][j];
                                    if (Mathf.Abs(currentSearchTransform.position.x - cashTransform.position.x) < r)
                                    {
                                        if (Mathf.Abs(currentSearchTransform.position.y - cashTransform.position.y) < r)
                                        {
                                            distSearch = (cashTransform.position - currentSearchTransform.position).sqrMagnitude;
                                            if (distSearch < minSearch && distSearch > unMinSearch2)
                                            {
                                                tankAng = Mathf.Atan2(currentSearchTransform.position.y - cashTransform.position.y, currentSearchTransform.position.x - cashTransform.position.x) * 180 / Mathf.PI;
                                                if (tankAng < 0)
                                                {
                                                    tankAng += 360;
                                                }
                                                towerAng = cashTransform.eulerAngles.z;
                                                if (towerAng < 0)
                                                {
                                                    towerAng += 360;
                                                }

                                                angSearch = tankAng - towerAng;
                                                if (angSearch < 0)
                                                {
                                                    angSearch += 360;
                                                }
                                                if (angSearch > 180)
                                                {
                                                    angSearch = 360 - angSearch;
                                                }

                                                if (angSearch < minAngSearch)
                                                {
                                                    minAngSearch = angSearch;
                                                    targetTransform = currentSearchTransform;
                                                    isNeedkShip = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (airOrder[i].y == 0)
                        {
                            if (targetTransform != null)
                            {
                                break;
                            }
                        }
                    }
                }

                if (targetTransform == null)
                {
                    minSearch = sqRFirstSearch;
                    minAngSearch = 361;
                    for (int i = 0; i < shipOrder.Count; i++)
                    {
                        for (int j = ship_controller.currentRoadShips[(int)(shipOrder[i].x)].Count - 1; j >= 0; j--)
                        {
                            if (ship_controller.currentRoadShips[(int)(shipOrder[i].x)][j] != null)
                            {
                                currentSearchTransform = ship_controller.currentRoadShips[(int)(shipOrder[i].x)][j];
                                if (Mathf.Abs(currentSearchTransform.position.x - cashTransform.position.x) < rFirstSearch)
                                {
                                    if (Mathf.Abs(currentSearchTransform.position.y - cashTransform.position.y) < rFirstSearch)
                                    {
                                        distSearch = (cashTransform.position - currentSearchTransform.position).sqrMagnitude;
                                        if (distSearch < minSearch && distSearch > unMinSearch2)
                                        {
                                            tankAng = Mathf.Atan2(currentSearchTransform.position.y - cashTransform.position.y, currentSearchTransform.position.x - cashTransform.position.x) * 180 / Mathf.PI;
                                            if (tankAng < 0)
                                            {
                                                tankAng += 360;
                                            }
                                            towerAng = cashTransform.eulerAngles.z;
                                            if (towerAng < 0)
                                            {
                                                towerAng += 360;
                                            }

                                            angSearch = tankAng - towerAng;
                                            if (angSearch < 0)
                                            {
                                                angSearch += 360;
                                            }
                                            if (angSearch > 180)
                                            {
                                                angSearch = 360 - angSearch;
                                            }

                                            if (angSearch < minAngSearch)
                                            {
                                                minAngSearch = angSearch;
                                                targetTransform = currentSearchTransform;
                                                isNeedkShip = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (targetTransform == null)
                        {
                            minSearch = sqR;
                            minAngSearch = 361;
                            for (int j = ship_controller.currentRoadShips[(int)(shipOrder[i].x)].Count - 1; j >= 0; j--)
                            {
                                if (ship_controller.currentRoadShips[(int)(shipOrder[i].x)][j] != null)
                                {
                                    currentSearchTransform = ship_controller.currentRoadShips[(int)(shipOrder[i].x)][j];
                                    if (Mathf.Abs(currentSearchTransform.position.x - cashTransform.position.x) < r)
                                    {
                                        if (Mathf.Abs(currentSearchTransform.position.y - cashTransform.position.y) < r)
                                        {
                                            distSearch = (cashTransform.position - currentSearchTransform.position).sqrMagnitude;
                                            if (distSearch < minSearch && distSearch > unMinSearch2)
                                            {
                                                tankAng = Mathf.Atan2(currentSearchTransform.position.y - cashTransform.position.y, currentSearchTransform.position.x - cashTransform.position.x) * 180 / Mathf.PI;
                                                if (tankAng < 0)
                                                {
                                                    tankAng += 360;
                                                }
                                                towerAng = cashTransform.eulerAngles.z;
                                                if (towerAng < 0)
                                                {
                                                    towerAng += 360;
                                                }

                                                angSearch = tankAng - towerAng;
                                                if (angSearch < 0)
                                                {
                                                    angSearch += 360;
                                                }
                                                if (angSearch > 180)
                                                {
                                                    angSearch = 360 - angSearch;
                                                }

                                                if (angSearch < minAngSearch)
                                                {
                                                    minAngSearch = angSearch;
                                                    targetTransform = currentSearchTransform;
                                                    isNeedkShip = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (shipOrder[i].y == 0)
                        {
                            if (targetTransform != null)
                            {
                                break;
                            }
                        }
                    }
                }

                if (targetTransform == null)
                {
                    minSearch = sqRFirstSearch;
                    minAngSearch = 361;
                    for (int i = 0; i < roadOrder.Count; i++)
                    {
                        for (int j = tank_controller.currentRoadTanks[(int)(roadOrder[i].x)].Count - 1; j >= 0; j--)
                        {
                            if (tank_controller.currentRoadTanks[(int)(roadOrder[i].x)][j] != null)
                            {
                                currentSearchTransform = tank_controller.currentRoadTanks[(int)(roadOrder[i].x)][j];
                                if (Mathf.Abs(currentSearchTransform.position.x - cashTransform.position.x) < rFirstSearch)
                                {
                                    if (Mathf.Abs(currentSearchTransform.position.y - cashTransform.position.y) < rFirstSearch)
                                    {
                                        distSearch = (cashTransform.position - currentSearchTransform.position).sqrMagnitude;
                                        if (distSearch < minSearch && distSearch > unMinSearch2)
                                        {
                                            tankAng = Mathf.Atan2(currentSearchTransform.position.y - cashTransform.position.y, currentSearchTransform.position.x - cashTransform.position.x) * 180 / Mathf.PI;
                                            if (tankAng < 0)
                                            {
                                                tankAng += 360;
                                            }
                                            towerAng = cashTransform.eulerAngles.z;
                                            if (towerAng < 0)
                                            {
                                                towerAng += 360;
                                            }

                                            angSearch = tankAng - towerAng;
                                            if (angSearch < 0)
                                            {
                                                angSearch += 360;
                                            }
                                            if (angSearch > 180)
                                            {
                                                angSearch = 360 - angSearch;
                                            }

                                            if (angSearch < minAngSearch)
                                            {
                                                minAngSearch = angSearch;
                                                targetTransform = currentSearchTransform;
                                                isNeedkShip = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (targetTransform == null)
                        {
                            minSearch = sqR;
                            minAngSearch = 361;
                            for (int j = tank_controller.currentRoadTanks[(int)(roadOrder[i].x)].Count - 1; j >= 0; j--)
                            {
                                if (tank_controller.currentRoadTanks[(int)(roadOrder[i].x)][j] != null)
                                {
                                    currentSearchTransform = tank_controller.currentRoadTanks[(int)(roadOrder[i].x)][j];
                                    if (Mathf.Abs(currentSearchTransform.position.x - cashTransform.position.x) < r)
                                    {
                                        if (Mathf.Abs(currentSearchTransform.position.y - cashTransform.position.y) < r)
                                        {
                                            distSearch = (cashTransform.position - currentSearchTransform.position).sqrMagnitude;
                                            if (distSearch < minSearch && distSearch > unMinSearch2)
                                            {
                                                tankAng = Mathf.Atan2(currentSearchTransform.position.y - cashTransform.position.y, currentSearchTransform.position.x - cashTransform.position.x) * 180 / Mathf.PI;
                                                if (tankAng < 0)
                                                {
                                                    tankAng += 360;
                                                }
                                                towerAng = cashTransform.eulerAngles.z;
                                                if (towerAng < 0)
                                                {
                                                    towerAng += 360;
                                                }

                                                angSearch = tankAng - towerAng;
                                                if (angSearch < 0)
                                                {
                                                    angSearch += 360;
                                                }
                                                if (angSearch > 180)
                                                {
                                                    angSearch = 360 - angSearch;
                                                }

                                                if (angSearch < minAngSearch)
                                                {
                                                    minAngSearch = angSearch;
                                                    targetTransform = currentSearchTransform;
                                                    isNeedkShip = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (roadOrder[i].y == 0)
                        {
                            if (targetTransform != null)
                            {
                                break;
                            }
                        }
                    }
                }

                if (targetTransform != null)
                {
                    targetGameObject = targetTransform.gameObject;
                    targetController = targetTransform.GetComponent<enemies_controller>();
                }
            }
            rateCountSearch++;
            if (rateCountSearch > rateCountSearch0)
            {
                rateCountSearch = 0;
            }
        }
    }
    /// <summary>
    /// Keeps the current target while it is within sqR and its GameObject is active, turning toward
    /// it and firing when ready; otherwise it clears the target so the next Update searches again.
    /// </summary>
    protected virtual void attackTarget()
    {
        Vector3 v = cashTransform.position - targetTransform.position;
        if (v.sqrMagnitude > sqR || !targetGameObject.activeSelf)
        {
            targetTransform = null;
        }
        else
        {
            // Bearing in 0 to 360 to match the range that eulerAngles.z reports.
            angAttackTarget = Mathf.Atan2(targetTransform.position.y - cashTransform.position.y, targetTransform.position.x - cashTransform.position.x) * 180 / Mathf.PI;
            if (angAttackTarget < 0)
            {
                angAttackTarget += 360;
            }
            // More than 3 degrees off turns at rotateSpeed, e.g. 240 * 0.016 ≈ 3.8 degrees per
            // frame at 60 fps; within 3 degrees the rotation snaps onto the bearing.
            if (Mathf.Abs(cashTransform.eulerAngles.z - angAttackTarget) > 3)
            {
                cashTransform.rotation = Quaternion.RotateTowards(cashTransform.rotation, Quaternion.Euler(0, 0, angAttackTarget), rotateSpeed * Time.deltaTime);
            }
            else
            {
                cashTransform.rotation = Quaternion.Euler(0, 0, angAttackTarget);
            }
            // Firing needs both the timer at zero or below and alignment within 2 degrees.
            if (timeShoot <= 0)
            {
                if (Mathf.Abs(cashTransform.eulerAngles.z - angAttackTarget) < 2)
                {
                    fire();
                }
            }
        }
    }
    /// <summary>
    /// Empty hook called by attackTarget once the tower is aligned and the timer has run out.
    /// </summary>
    protected virtual void fire()
    {
    }
    /// <summary>
    /// Measures the sprite's extent from its pivot and scales the bound ring to match. If the
    /// sprite is wider than twice the pivot offset, the far edge is used, e.g. width 1.6 with pivot
    /// 0.5 gives 1.1, otherwise the pivot offset; the result is then scaled by 0.9 to give 0.99.
    /// </summary>
    private void setupBound()
    {
        fullSprite = cashTransform.Find("sprite").GetComponent<SpriteRenderer>().sprite;
        bound = cashTransform.Find("bound");
        if (fullSprite.bounds.size.x > 2 * fullSprite.pivot.x / fullSprite.pixelsPerUnit)
        {
            rBoundTower = fullSprite.bounds.size.x - fullSprite.pivot.x / fullSprite.pixelsPerUnit;
        }
        else
        {
            rBoundTower = fullSprite.pivot.x / fullSprite.pixelsPerUnit;
        }
        rBoundTower *= TOWER_SCALE_VECTOR.x;
        // Bound diameter with a 5% margin, divided by the tower scale because the bound is a child
        // of the scaled tower, e.g. 1.05 * 0.99 / 2 * 2 / 0.9 ≈ 1.155 for a bound sprite 2 units
        // wide.
        float s = 1.05f * rBoundTower / bound.GetComponent<SpriteRenderer>().sprite.bounds.size.x * 2 / TOWER_SCALE_VECTOR.x;
        bound.localScale = new Vector3(s, s, 1);
    }
    /// <summary>
    /// Scales the inner "radius" sprite of the ring that init created so that its width matches the
    /// diameter 2r, and shows or hides the inner "unRadius" ring depending on whether the tower is
    /// type 7.
    /// </summary>
    private void setupRadius()
    {
        radius = cashTransform.Find("radius").Find("radius");
        radius.gameObject.SetActive(true);
        Sprite sr = radius.GetComponent<SpriteRenderer>().sprite;
        // For example, r 150 with a sprite 3 units wide gives scale 100.
        float s = (r / sr.bounds.size.x) * 2;
        radius.localScale = new Vector3(s, s, 1);
        isSetupRadius = true;
        Transform unRadius = cashTransform.Find("radius").Find("unRadius");
        if (type == 7)
        {
            unRadius.gameObject.SetActive(true);
            unRadius.gameObject.SetActive(true);
            Sprite sr2 = unRadius.GetComponent<SpriteRenderer>().sprite;
            // The inner ring is sized from tower7_controller.unRadiusValue as a diameter, then
            // multiplied by the fixed ratio 408 / 290.
            float s2 = (tower7_controller.unRadiusValue / sr2.bounds.size.x) * 2 * 408 / 290;
            unRadius.localScale = new Vector3(s2, s2, 1);
        }
        else
        {
            unRadius.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Shows or hides the selection bound child found by setupBound.
    /// </summary>
    public void visibleBound(bool visible)
    {
        bound.gameObject.SetActive(visible);
    }
    public int GetLevelXpCurrentStar()
    {
        return starsCurrent;
    }
    public int GetLevelXpDamage()
    {
        return levelXpDamage;
    }
    public int GetLevelXpSpeed()
    {
        return levelXpSpeed;
    }
    /// <summary>
    /// Radius used for click hits, also readable by other code for placement.
    /// </summary>
    public float getBoundR()
    {
        return rBoundTower;
    }
    public float GetR()
    {
        return r;
    }
    public float GetSqR()
    {
        return sqR;
    }
    public int getPrice()
    {
        return price;
    }
    public int getLevel()
    {
        return level;
    }
    /// <summary>
    /// Level as a fraction of the highest level, e.g. level 2 of 4 levels gives 2 / 3 ≈ 0.667.
    /// </summary>
    public virtual float getLevelAmount()
    {
        float am;
        am = ((float)level / (level_loader.towerParametrs[type].Count - 1));
        return am;
    }
    /// <summary>
    /// Current damage including XP and any active bonus, over maxDamage, e.g. 1500 gives 0.25.
    /// </summary>
    public virtual float getDamageAmount()
    {
        return damage / maxDamage;
    }
    public virtual float getSpeedAmount()
    {
        return vFire / maxSpeed;
    }

    /// <summary>
    /// Base values without XP or bonus, on the same 0 to 1 scale as the getters above.
    /// </summary>
    public virtual float getDamage0Amount()
    {
        return damage0 / maxDamage;
    }
    public virtual float getSpeed0Amount()
    {
        return vFire0 / maxSpeed;
    }

    /// <summary>
    /// Fraction the next level would show, or 0 when the tower is at the top level, e.g. 4 levels
    /// at level 2 gives 3 / 3 = 1.
    /// </summary>
    public virtual float getLevelUpdateAmount()
    {
        float am;
        if (level + 1 < level_loader.towerParametrs[type].Count)
        {
            am = (float)(level + 1) / (level_loader.towerParametrs[type].Count - 1);
        }
        else
        {
            am = 0;
        }

        return am;
    }
    /// <summary>
    /// Next level's table damage with the current XP multiplier, e.g. 2000 with 4 steps gives 2400
    /// / 6000 = 0.4; returns 0 at the top level.
    /// </summary>
    public virtual float getDamageUpdateAmount()
    {
        if (level + 1 < level_loader.towerParametrs[type].Count)
        {
            return (level_loader.towerParametrs[type][level + 1].damage * (1 + percentIncreaseForOneXpUpdate * levelXpDamage / 100)) / maxDamage;
        }
        else
        {
            return 0;
        }
    }
    public virtual float getSpeedUpdateAmount()
    {
        if (level + 1 < level_loader.towerParametrs[type].Count)
        {
            return (level_loader.towerParametrs[type][level + 1].vFire * (1 + percentIncreaseForOneXpUpdate * levelXpSpeed / 100)) / maxSpeed;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Price for the next level from the table, or 0 when there is none; updateLevel reads it both
    /// to check funds and to charge them.
    /// </summary>
    public virtual int getUpdatePrice()
    {
        if (level_loader.towerParametrs[type].Count > level + 1)
        {
            return level_loader.towerParametrs[type][level + 1].price;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Clicks are hit-tested by distance instead of a collider. Nothing happens while any game menu
    /// is shown, time is paused, or a gun icon or bonus button is active. A left click then selects
    /// this tower when it falls within rBoundTower of the tower centre.
    /// </summary>
    protected void OnMouseDownNoCollider()
    {
        if (!game_menu_interface.isShow)
        {
            if (!WinGameMenu.IsShow)
            {
                if (!LoseGameMenu.IsShow)
                {
                    if (!GameBonusMenuController.IsShow)
                    {
                        if (Time.timeScale != 0)
                        {
                            if (!GunIcoController2_0.isSomeIcoActive)
                            {
                                if (!SpecialBonusButton.isSomeBonusActive)
                                {
                                    if (Input.GetMouseButtonDown(0))
                                    {
                                        mousePosNoCollider = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                                        // While the tower menu is showing, clicks in the left 30%
                                        // of the viewport are ignored here.
                                        if (towerMenu.GetComponentInParent<Animator>().GetBool("show"))
                                        {
                                            Vector3 t = Camera.main.WorldToViewportPoint(mousePosNoCollider);
                                            if (t.x < 0.3f)
                                            {
                                                return;
                                            }
                                        }

                                        // Box test on both axes before the exact distance check,
                                        // so most towers reject a click cheaply.
                                        if (Mathf.Abs(cashTransform.position.y - mousePosNoCollider.y) < rBoundTower)
                                        {
                                            if (Mathf.Abs(cashTransform.position.x - mousePosNoCollider.x) < rBoundTower)
                                            {
                                                if (Vector2.Distance(new Vector2(cashTransform.position.x, cashTransform.position.y), new Vector2(mousePosNoCollider.x, mousePosNoCollider.y)) <= rBoundTower)
                                                {
                                                    if (towerInterface != null)
                                                    {
                                                        // The overlay opening animation plays only when this
                                                        // tower is not already the one selected in the menu.
                                                        if (towerMenu.tower != this)
                                                        {
                                                            towerInterface.Open();
                                                        }
                                                    }
                                                    towerMenu.setTower(this, isOnlyDamageXpUpdate);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Last click position in world space, kept in a field between the screen-to-world and
    /// world-to-viewport conversions.
    /// </summary>
    private Vector3 mousePosNoCollider;

    /// <summary>
    /// Unity's collider click callback for the same selection; it checks the menu flags and time
    /// scale but not the icon, bonus-button or left-strip conditions that OnMouseDownNoCollider
    /// adds.
    /// </summary>
    private void OnMouseDown()
    {
        if (!game_menu_interface.isShow)
        {
            if (!WinGameMenu.IsShow)
            {
                if (!LoseGameMenu.IsShow)
                {
                    if (!GameBonusMenuController.IsShow)
                    {
                        if (Time.timeScale != 0)
                        {
                            {
                                if (towerInterface != null)
                                {
                                    if (towerMenu.tower != this)
                                    {
                                        towerInterface.Open();
                                    }
                                }
                                towerMenu.setTower(this, isOnlyDamageXpUpdate);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Called on the newly created tower after an upgrade so that the menu switches to it and its
    /// overlay opens with no animation; it applies the same menu and pause checks.
    /// </summary>
    public void CallTowerMenuAfterUpdate()
    {
        if (!game_menu_interface.isShow)
        {
            if (!WinGameMenu.IsShow)
            {
                if (!LoseGameMenu.IsShow)
                {
                    if (!GameBonusMenuController.IsShow)
                    {
                        if (Time.timeScale != 0)
                        {
                            towerMenu.setTower(this, isOnlyDamageXpUpdate);
                            if (towerInterface != null)
                            {
                                towerInterface.OpenNoAnimation();
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Upgrades when a next level exists and money covers its price. It charges the price, retires
    /// this instance, and has level_factory create the next-level tower at the same position and
    /// rotation, carrying over stars, XP steps, experience and the next level's table stats.
    /// </summary>
    public void updateLevel()
    {
        if (level + 1 < level_loader.towerParametrs[type].Count)
        {
            if (interface_controller.money >= getUpdatePrice())
            {
                interface_controller.setMoney(interface_controller.money - getUpdatePrice());
                radius.parent.GetComponent<Animator>().SetBool("show", true);
                if (towerInterface != null)
                {
                    towerInterface.gameObject.SetActive(false);
                }
                gameObject.SetActive(false);
                // The created tower's own setParameters applies the passed values, and
                // CallTowerMenuAfterUpdate then moves the menu selection over to it.
                level_factory.createTower(type, level + 1, cashTransform.rotation, cashTransform.position, level_loader.towerParametrs[type][level + 1].radius, level_loader.towerParametrs[type][level + 1].damage, level_loader.towerParametrs[type][level + 1].vFire, level_loader.towerParametrs[type][level + 1].vBullet, level_loader.towerParametrs[type][level + 1].price, starsCurrent, levelXpDamage, levelXpSpeed, expirienceCurrent, level_loader.towerParametrs[type][level + 1].kShip).GetComponent<tower_controller>().CallTowerMenuAfterUpdate();
            }
        }
    }

    /// <summary>
    /// Refunds half the stored price with integer division, e.g. 150 gives 75 and 75 gives 37, then
    /// hides the overlay and the tower.
    /// </summary>
    public void deleteTower()
    {
        interface_controller.setMoney(interface_controller.money + price / 2);
        radius.parent.GetComponent<Animator>().SetBool("show", true);
        if (towerInterface != null)
        {
            towerInterface.gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Speed doubles vFire and Damage doubles damage; Attack and EnergyX2 share Damage's value and
    /// take the same branch. Each call doubles again, e.g. two Damage calls give four times the
    /// damage, until DeActivateBonus rebuilds the stat.
    /// </summary>
    public virtual void ActivateBonus(Bonuses bonus)
    {
        if (Bonuses.Speed == bonus)
        {
            vFire *= 2;
        }
        if (Bonuses.Damage == bonus)
        {
            damage *= 2;
        }
    }

    /// <summary>
    /// Rebuilds the named stat, or both for All, from the base value and its XP steps, which undoes
    /// any number of ActivateBonus doublings.
    /// </summary>
    public void DeActivateBonus(Bonuses bonus)
    {
        if (Bonuses.Speed == bonus)
        {
            vFire = vFire0 * (1 + percentIncreaseForOneXpUpdate * levelXpSpeed / 100);
        }
        if (Bonuses.Damage == bonus)
        {
            damage = damage0 * (1 + percentIncreaseForOneXpUpdate * levelXpDamage / 100);
        }
        if (Bonuses.All == bonus)
        {
            vFire = vFire0 * (1 + percentIncreaseForOneXpUpdate * levelXpSpeed / 100);
            damage = damage0 * (1 + percentIncreaseForOneXpUpdate * levelXpDamage / 100);
        }
    }

    /// <summary>
    /// Writes this tower's state to prefs under the current level id and the given slot: type,
    /// level, position, angle, stars, XP steps, experience and kShip.
    /// </summary>
    public void SaveInProgressStage(int idTower)
    {
        PrefManager.SetPref(PrefManager.TowerTypeInStage, PreLoadSceneController.idLevel, idTower, type);
        PrefManager.SetPref(PrefManager.TowerLevelInStage, PreLoadSceneController.idLevel, idTower, level);

        PrefManager.SetPref(PrefManager.TowerXInStage, PreLoadSceneController.idLevel, idTower, cashTransform.position.x);
        PrefManager.SetPref(PrefManager.TowerYInStage, PreLoadSceneController.idLevel, idTower, cashTransform.position.y);
        PrefManager.SetPref(PrefManager.TowerAngInStage, PreLoadSceneController.idLevel, idTower, cashTransform.eulerAngles.z);
        PrefManager.SetPref(PrefManager.TowerStarsInStage, PreLoadSceneController.idLevel, idTower, starsCurrent);
        PrefManager.SetPref(PrefManager.TowerXpDamageInStage, PreLoadSceneController.idLevel, idTower, levelXpDamage);
        PrefManager.SetPref(PrefManager.TowerXpSpeedInStage, PreLoadSceneController.idLevel, idTower, levelXpSpeed);
        PrefManager.SetPref(PrefManager.TowerXPInStage, PreLoadSceneController.idLevel, idTower, expirienceCurrent);
        PrefManager.SetPref(PrefManager.TowerkShipInStage, PreLoadSceneController.idLevel, idTower, kShip);
    }

    /// <summary>
    /// Same set of values as SaveInProgressStage, but keyed only by slot, in the auto-save pref
    /// keys.
    /// </summary>
    public void AutoSaveInProgressStage(int idTower)
    {
        PrefManager.SetPref(PrefManager.AutoSaveTowerType, idTower, type);
        PrefManager.SetPref(PrefManager.AutoSaveTowerLevel, idTower, level);

        PrefManager.SetPref(PrefManager.AutoSaveTowerX, idTower, cashTransform.position.x);
        PrefManager.SetPref(PrefManager.AutoSaveTowerY, idTower, cashTransform.position.y);
        PrefManager.SetPref(PrefManager.AutoSaveTowerAng, idTower, cashTransform.eulerAngles.z);
        PrefManager.SetPref(PrefManager.AutoSaveTowerStars, idTower, starsCurrent);
        PrefManager.SetPref(PrefManager.AutoSaveTowerXpDamage, idTower, levelXpDamage);
        PrefManager.SetPref(PrefManager.AutoSaveTowerXpSpeed, idTower, levelXpSpeed);
        PrefManager.SetPref(PrefManager.AutoSaveTowerXP, idTower, expirienceCurrent);
        PrefManager.SetPref(PrefManager.AutoSaveTowerkShip, idTower, kShip);
    }
    /// <summary>
    /// Identity rotation applied to the overlays each frame to cancel the tower's own rotation.
    /// </summary>
    public Quaternion zeroQuaterion = Quaternion.Euler(0, 0, 0);

    /// <summary>
    /// Growth factor per star for the experience threshold, shared by all towers.
    /// </summary>
    public static float COEFEXP = 1.41f;

    /// <summary>
    /// Fraction of r used for the first, narrower search pass.
    /// </summary>
    protected float koefFirstSearch = 0.9f;

    /// <summary>
    /// Working values shared by the search loops; they are fields, so they keep their last values
    /// between calls.
    /// </summary>
    private Transform currentSearchTransform;
    private float minSearch;
    private float distSearch;
    private float minAngSearch;
    private float angSearch;
    private float tankAng;
    private float towerAng;

    /// <summary>
    /// True when the chosen target came from the ship lists and false for planes and tanks; this
    /// class only sets it.
    /// </summary>
    protected bool isNeedkShip;

    /// <summary>
    /// Bearing to the current target in degrees, recomputed on each attackTarget call.
    /// </summary>
    private float angAttackTarget;
}
