using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every enemy: tanks, planes and ships. Pooled like the rockets: init runs once per
/// instance, refresh on every spawn. It follows one branch of its route, turning toward each
/// checkpoint as the route preview does, and leaves its kind's live lists when it dies or reaches
/// the end of the route.
/// </summary>
public abstract class enemies_controller : MonoBehaviour
{
    public List<Transform> trail;
    public int idTrail;
    public float bangSize = 60;

    /// <summary>
    /// Agility is a percentage of full speed: the snow tower lowers it, fire gives it back.
    /// </summary>
    public static float maxAgility = 100f;
    public static float minAgility = 20f;

    protected Transform cashTransform;
    protected int numRoad;
    protected float lives;
    protected float speed;
    protected float agility;
    protected int price;
    protected List<Vector3> way;
    protected int checkpoint;
    protected bool isAlive;

    protected Transform pool;
    protected List<List<List<Vector3>>> routes;
    protected List<Transform> current;
    protected List<List<Transform>> currentRoad;
    protected List<List<int>> usedRoads;
    protected float rotateSpeed;
    protected float posZ;

    /// <summary>
    /// Points the fields above at this kind's pool, routes and live lists; level start makes the
    /// lists anew.
    /// </summary>
    protected abstract void SetKind();

    public void init(int subType)
    {
        cashTransform = transform;
        SetKind();
        cashTransform.parent = pool.GetChild(subType);
        for (int n = 0; n < trail.Count; n++)
            trail[n].GetComponent<TrailCreator>().Init(idTrail);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Lives are the line's lives scaled by the level's current difficulty percent.
    /// </summary>
    public void refresh(int numRoad, float lives, float speed, int price)
    {
        SetKind();
        this.numRoad = numRoad;
        way = routes[numRoad][ChooseBranch(routes[numRoad].Count)];
        this.lives = lives * level_loader.CURRENTPERCENT / 100f;
        this.speed = speed;
        this.price = price;
        agility = maxAgility;
        checkpoint = 1;
        isAlive = true;
        cashTransform.position = new Vector3(way[0].x, way[0].y, posZ);
        cashTransform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(way[1].y - way[0].y, way[1].x - way[0].x) * Mathf.Rad2Deg);
        current.Add(cashTransform);
        currentRoad[numRoad].Add(cashTransform);
        gameObject.SetActive(true);
        for (int n = 0; n < trail.Count; n++)
            trail[n].GetComponent<TrailCreator>().Refresh(speed);
    }

    /// <summary>
    /// Enemies of one route take its branches in turn, in a random order, so two in a row don't
    /// take the same branch.
    /// </summary>
    int ChooseBranch(int count)
    {
        while (usedRoads.Count <= numRoad)
            usedRoads.Add(new List<int>());
        List<int> used = usedRoads[numRoad];
        if (used.Count >= count)
            used.Clear();
        List<int> free = new List<int>();
        for (int i = 0; i < count; i++)
            if (!used.Contains(i)) free.Add(i);
        int branch = free[Random.Range(0, free.Count)];
        used.Add(branch);
        return branch;
    }

    protected virtual void Update()
    {
        if (!GameParametrs.ISPLAY || !isAlive)
            return;
        float step = speed * agility / maxAgility * Time.deltaTime;
        Vector3 target = way[checkpoint];
        Vector3 position = cashTransform.position;
        float ang = Mathf.Atan2(target.y - position.y, target.x - position.x) * Mathf.Rad2Deg;
        cashTransform.rotation = Quaternion.RotateTowards(cashTransform.rotation, Quaternion.Euler(0, 0, ang), rotateSpeed * step);
        cashTransform.Translate(step, 0, 0);
        position = cashTransform.position;
        cashTransform.position = new Vector3(position.x, position.y, posZ);
        // A checkpoint counts as reached within the preview's distance, or within the turning
        // radius, which the unit could otherwise circle forever.
        float reach = Mathf.Max(level_factory.road.roads.distToNextSegment, Mathf.Rad2Deg / rotateSpeed);
        if (new Vector2(position.x - target.x, position.y - target.y).sqrMagnitude <= reach * reach)
        {
            checkpoint++;
            if (checkpoint == way.Count)
                Escape();
        }
    }

    /// <summary>
    /// Returns true when the hit landed on a living enemy that survives it; a dead or inactive
    /// enemy, or the hit that kills it, gives false (its death bang plays instead).
    /// </summary>
    public bool SetDamage(float damage)
    {
        if (!isAlive || !gameObject.activeSelf)
            return false;
        lives -= damage;
        if (lives > 0)
            return true;
        Die();
        return false;
    }

    public void slow(float amount)
    {
        agility = Mathf.Max(minAgility, agility - amount);
    }

    public void returnAgility(float amount)
    {
        agility = Mathf.Min(maxAgility, agility + amount);
    }

    void Die()
    {
        interface_controller.setMoney(interface_controller.money + price);
        level_loader.enemiesDeathCount++;
        PrefManager.SetPref(PrefManager.TotalEnemies, level_loader.enemiesDeathCount);
        level_factory.createBang(cashTransform.position, BangController.idBigStart, level_factory.bangs.childCount, bangSize);
        Leave();
    }

    /// <summary>
    /// The end of the route costs a life; the last life opens the lose menu before the wave can
    /// be counted as won.
    /// </summary>
    void Escape()
    {
        interface_controller.life -= 1;
        interface_controller.setLife();
        level_loader.CountWavePercent(false);
        Leave();
        if (interface_controller.life <= 0)
            GameObject.Find("Interface Camera/Canvas").transform.Find("Lose_menu").gameObject.SetActive(true);
    }

    void Leave()
    {
        isAlive = false;
        road_controller.currentWaveEnemiesCount--;
        current.Remove(cashTransform);
        currentRoad[numRoad].Remove(cashTransform);
        gameObject.SetActive(false);
    }

    private void OnBecameInvisible()
    {
        for (int n = 0; n < trail.Count; n++)
            trail[n].GetComponent<TrailCreator>().DeActivateToVisible();
    }

    private void OnBecameVisible()
    {
        for (int n = 0; n < trail.Count; n++)
            trail[n].GetComponent<TrailCreator>().ActivateToVisible();
    }
}
