using UnityEngine;

public class ComboEffectController : MonoBehaviour
{
    /// <summary>
    /// Restarts the effect when it is reused from the pool.
    /// </summary>
    public void Reset()
    {
        Animator animator = GetComponent<Animator>();
        if (animator)
        {
            animator.Play("Show");
        }

        ParticleSystem particles = GetComponentInChildren<ParticleSystem>();
        if (particles != null)
        {
            particles.Play();
        }
    }
}
