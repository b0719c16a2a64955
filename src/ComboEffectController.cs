using UnityEngine;

public class ComboEffectController : MonoBehaviour
{
    /// <summary>
    /// Restarts the effect when it is reused from the pool.
    /// </summary>
    public void Reset()
    {
        GetComponent<Animator>().Play("Show");
    }
}
