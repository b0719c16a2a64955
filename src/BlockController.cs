using UnityEngine;

public class BlockController : MonoBehaviour
{
    /// <summary>
    /// Makes a reused block visible again.
    /// </summary>
    public void RestoreFromPool()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer)
        {
            spriteRenderer.enabled = true;
        }
    }
}
