/*
 * Emits particles from this object's children at a fixed rate. Start collects each child's
 * ParticleLife, hides the children, derives the emission interval and moves the x offset into
 * gunLenght. Each played frame, while isEmit is set and the renderer is visible, Update hands one
 * inactive child the spawn values each time the interval runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MyEmitter : MonoBehaviour
{
    public float time;
    public float speed;
    public float rotate;
    public float startScale;
    public float speedScale;

    public float angle;
    public float deltaAngle;

    public int numParticles;

    public bool isEmit;

    List<Transform> particlesTransform;
    float timeToEmission0;
    float timeToEmission;

    float currentDeltaPosition;

    Transform towerTransform;
    Transform cashTransform;

    float deltaPosition = 0.0001f;
    float maxDeltaPosition = 0.001f;

    float gunLenght;

    List<ParticleLife> particles;
    List<GameObject> particlesGo;

    bool isVisible;

    void Start()
    {
        PrepareParticles();
    }

    void OnDisable()
    {
        isEmit = false;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns a distance into a lifetime: r 6 at speed 3 gives time 2.
    /// </summary>
    public void SetTime(float r)
    {
        time = r / speed;
    }

    void PrepareParticles()
    {
        cashTransform = transform;
        towerTransform = cashTransform.parent;

        particles = new List<ParticleLife>();
        particlesGo = new List<GameObject>();
        for (int i = 0; i < cashTransform.childCount; i++)
        {
            particles.Add(cashTransform.GetChild(i).GetComponent<ParticleLife>());
            particlesGo.Add(particles[i].gameObject);
            particlesGo[i].SetActive(false);
        }

        // One particle per 1/numParticles seconds, so 20 gives 0.05 s; 0 gives an infinite
        // interval and the timer never runs out.
        timeToEmission0 = 1f / numParticles;
        timeToEmission = timeToEmission0;

        // The x offset is kept as gunLenght and zeroed here, so the emitter sits on the parent's
        // pivot and each particle receives the offset instead.
        gunLenght = cashTransform.localPosition.x;
        cashTransform.localPosition = new Vector3(0, 0, cashTransform.localPosition.z);
    }

    bool IsTimeToEmission()
    {
        // The interval restarts in full without carrying the overshoot, so at most one particle
        // fires per frame.
        timeToEmission -= Time.deltaTime;
        if (timeToEmission < 0)
        {
            timeToEmission = timeToEmission0;
            return true;
        }
        return false;
    }


    void Update()
    {
        if (GameParametrs.ISPLAY)
        {
            // Holds the world rotation at zero whatever the parent does; direction comes only from
            // the angle passed to Set.
            cashTransform.rotation = Quaternion.Euler(Vector3.zero);

            if (isEmit)
            {
                if (IsTimeToEmission())
                {
                    if (isVisible)
                    {
                        for (int i = 0; i < particles.Count; i++)
                        {
                            // Takes the first inactive child; if every child is active, this
                            // tick's emission is lost.
                            if (!particlesGo[i].activeSelf)
                            {
                                particles[i].Set(transform.position, speed, time, startScale, speedScale, towerTransform.eulerAngles.z + UnityEngine.Random.Range(-deltaAngle, deltaAngle), gunLenght);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    private void OnBecameVisible()
    {
        isVisible = true;
    }

    private void OnBecameInvisible()
    {
        isVisible = false;
    }
}
