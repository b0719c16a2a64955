using UnityEngine;

/// <summary>
/// A bonus or gift block. Its collider stays on after pickup, so the top border still returns the
/// block to the pool.
/// </summary>
public class BonusBlockController : MonoBehaviour
{
    public GameObject pickup;

    public void Activate()
    {
        pickup.SetActive(false);
    }

    public void Reset()
    {
        pickup.SetActive(true);
    }
}
