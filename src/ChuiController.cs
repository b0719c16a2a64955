using UnityEngine;

/// <summary>
/// A chui enemy. A killed or sleeping chui has its mouth shut and is harmless.
/// </summary>
public class ChuiController : MonoBehaviour
{
    private bool shut;
    private bool asleep;

    public bool isShut()
    {
        return shut || asleep;
    }

    public void PutInSleep()
    {
        asleep = true;
        SetTrigger("sleep");
    }

    /// <summary>
    /// Killed by the hero; MonsterKillZone has already set the animator trigger.
    /// </summary>
    public void Shut()
    {
        shut = true;
    }

    public void EatPlayer()
    {
        SetTrigger("eat");
    }

    /// <summary>
    /// Runs from OnEnable on pool activation, possibly before Awake or Start.
    /// </summary>
    public void Reset()
    {
        shut = false;
        asleep = false;
        SetTrigger("reset");
    }

    private void SetTrigger(string trigger)
    {
        Animator animator = GetComponent<Animator>();
        if (animator)
        {
            animator.SetTrigger(trigger);
        }
    }
}
