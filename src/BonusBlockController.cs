using UnityEngine;

/// <summary>
/// A bonus or gift block. The collider stays on after pickup, so the top border still returns the
/// block to the pool.
/// </summary>
public class BonusBlockController : MonoBehaviour
{
    public GameObject pickup;

    private bool activated;

    public void Activate()
    {
        if (activated)
        {
            return;
        }

        activated = true;
        if (pickup)
        {
            pickup.SetActive(false);
        }
    }

    public void Reset()
    {
        activated = false;
        if (pickup)
        {
            pickup.SetActive(true);
        }
    }
}
