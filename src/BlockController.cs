using UnityEngine;

public class BlockController : MonoBehaviour
{
    /// <summary>
    /// Makes a reused block visible again.
    /// </summary>
    public void RestoreFromPool()
    {
        GetComponent<SpriteRenderer>().enabled = true;
    }
}
