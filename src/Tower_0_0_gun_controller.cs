using UnityEngine;

/// <summary>
/// A tower's barrel: each shot plays its recoil clip through the Animator's "Fire" bool.
/// </summary>
public class Tower_0_0_gun_controller : MonoBehaviour
{
    private Animator animator;

    public void Fire()
    {
        if (animator == null)
            animator = GetComponent<Animator>();
        animator.SetBool("Fire", false);
        animator.SetBool("Fire", true);
    }
}
