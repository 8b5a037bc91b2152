using UnityEngine;

/// <summary>
/// Lifetime of a pooled rocket: once it runs out the rocket is deactivated, which returns it to
/// the pool. A new launch or target restarts it.
/// </summary>
public class time_life : MonoBehaviour
{
    public float lifeTime = 3f;
    private float time;

    void OnEnable()
    {
        refresh();
    }

    public void refresh()
    {
        time = lifeTime;
    }

    void Update()
    {
        if (GameParametrs.ISPLAY)
        {
            time -= Time.deltaTime;
            if (time <= 0)
                gameObject.SetActive(false);
        }
    }
}
