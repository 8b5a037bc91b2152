/*
 * Pooled explosion effect: Init parents it under a type slot of level_factory.bangs and caches its
 * components, Refresh places, sizes and shows it, and Update holds the animation still while
 * GameParametrs.ISPLAY is false.
 */
using UnityEngine;

public class BangController : MonoBehaviour
{
    public static int idMiniStart;

    public static int idMidleStart = 2;

    public static int idBigStart = 6;

    private Transform cashTransform;

    private float size0;

    private Animator animator;

    private AudioSource audioSource;

    public bool isRndRotation;

    private float speed;

    public float maxRandomRotation = 360f;

    public float minRandomRotation;

    private float sourceVolume0;

    /// <summary>
    /// Shared by all bangs, so each Refresh takes a different depth offset.
    /// </summary>
    private static float bangPosNoIntersaction;

    private float randPosZ;

    public void Init(int type)
    {
        cashTransform = transform;
        cashTransform.parent = level_factory.bangs.GetChild(type);
        animator = GetComponent<Animator>();
        if (GetComponent<AudioSource>() != null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        // Native sprite width in world units, which Refresh divides the requested size by.
        size0 = GetComponent<SpriteRenderer>().sprite.bounds.size.x;
    }

    public void Refresh(Vector3 pos, float sizeNew)
    {
        if (sizeNew > 200f)
        {
            sizeNew = 200f;
        }
        // A lower target FPS gives a faster animation, e.g. a target of 48 gives speed 1.15.
        if (fps_Controller.GetTargetFPS() >= 55)
        {
            speed = 1f;
        }
        else if (fps_Controller.GetTargetFPS() >= 50)
        {
            speed = 1.1f;
        }
        else if (fps_Controller.GetTargetFPS() >= 45)
        {
            speed = 1.15f;
        }
        else
        {
            speed = 1.2f;
        }
        animator.speed = speed;
        if (audioSource != null)
        {
            // Pitch follows the inverse of speed, raised by 1.6 at time scale 2; any other time
            // scale keeps the previous pitch.
            if (Time.timeScale == 1f)
            {
                audioSource.pitch = 1f / speed;
            }
            else if (Time.timeScale == 2f)
            {
                audioSource.pitch = 1.6f / speed;
            }
        }
        randPosZ = bangPosNoIntersaction;
        bangPosNoIntersaction += 0.0001f;
        // The offset starts at 0, steps by 0.0001 and restarts below 0.1, so overlapping bangs sit
        // at different depths in front of pos.
        if (bangPosNoIntersaction >= 0.1f)
        {
            bangPosNoIntersaction = 0.0001f;
        }
        cashTransform.position = new Vector3(pos.x, pos.y, pos.z - 1f - randPosZ);
        // Makes the sprite width equal sizeNew, e.g. size0 50 and sizeNew 80 give scale 1.6.
        cashTransform.localScale = new Vector3(sizeNew / size0, sizeNew / size0, 1f);
        if (isRndRotation)
        {
            cashTransform.localRotation = Quaternion.Euler(0f, 0f, Random.Range(minRandomRotation, maxRandomRotation));
        }
        gameObject.SetActive(true);
    }

    public void DeActivate()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (animator != null)
        {
            if (GameParametrs.ISPLAY)
            {
                animator.speed = speed;
            }
            else
            {
                animator.speed = 0f;
            }
        }
    }
}
