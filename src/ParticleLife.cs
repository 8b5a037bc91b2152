/*
 * Drives one pooled particle. Set configures it, places it at the muzzle, and activates it. Each
 * playing frame, Update counts down its lifetime, grows its scale, moves it along its own x axis,
 * and spins the child sprite. It deactivates itself when the time runs out, so it can be reused by
 * another Set call. While the game is paused, the animator is frozen and the countdown stops.
 */
using UnityEngine;

public class ParticleLife : MonoBehaviour
{
    private Transform cashTransform;
    private float speed; 
    public float rotationSpeed = 30;
    private float time;
    private float time0;
    private float speedScale;
    private Vector3 speedScaleVector;
    private Vector3 speedVector;
    private Vector3 rotationSpeedVector;
    private Transform particleTransform;
    private Animator particleAnimator;
    private float speedParticleAnimator;
    private GameObject cashGameObject;
    public void Set(Vector3 position, float speed, float time, float scale, float speedScale, float ang, float gunLenght)
    {
        this.speed = speed;
        this.time0 = time;
        this.time = time0;
        this.speedScale = speedScale;
        // Components are cached on the first call only.
        if (cashTransform == null)
        {
            cashTransform = transform;
            particleTransform = cashTransform.GetChild(0);
            cashGameObject = gameObject;
            particleAnimator = particleTransform.GetComponent<Animator>();
        }
        // The animator speed is the inverse of the lifetime, so one animation cycle fills the
        // particle's life. For example, a time of 0.5 gives a speed of 2.
        speedParticleAnimator = 1 / time;
        particleAnimator.speed = speedParticleAnimator;
        cashTransform.localScale = new Vector3(scale, scale, 1);
        cashTransform.rotation = Quaternion.Euler(0, 0, ang);
        // The child sprite starts at a random angle so that repeated particles look different.
        particleTransform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
        speedScaleVector = new Vector3(speedScale, speedScale, 0);
        speedVector = new Vector3(speed,0, 0);
        // The spin rate is random within ±rotationSpeed degrees per second.
        rotationSpeedVector = new Vector3(0,0,Random.Range(-rotationSpeed, rotationSpeed));
        // The particle is reset to the parent's origin and then moved gunLenght along its own
        // rotated x axis, since Translate defaults to self space.
        cashTransform.localPosition = Vector3.zero;
        cashTransform.Translate(gunLenght, 0, 0);
        gameObject.SetActive(true);
        
    }
    
    // Update is called once per frame
    void Update ()
    {
        if (GameParametrs.ISPLAY)
        {
            // The speed is restored every frame because the paused branch sets it to 0.
            particleAnimator.speed = speedParticleAnimator;
            time -= Time.deltaTime;
            cashTransform.localScale += speedScaleVector * Time.deltaTime;
            // Self-space Translate moves the particle in the direction set by ang in Set.
            cashTransform.Translate(speedVector * Time.deltaTime);
            particleTransform.eulerAngles += rotationSpeedVector * Time.deltaTime;
            if (time < 0)
            {
                cashGameObject.SetActive(false);
            }    
        }
        else
        {
            particleAnimator.speed = 0;
        }
        
        
    }
}
