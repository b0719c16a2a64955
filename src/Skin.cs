using UnityEngine;

/// <summary>
/// A level object whose sprite follows the current level skin.
/// </summary>
public class Skin : MonoBehaviour
{
    public Sprite[] sprites;

    public void Reset()
    {
        GetComponent<SpriteRenderer>().sprite = sprites[GameController.Get().skinManager.levelSkin];
    }
}
