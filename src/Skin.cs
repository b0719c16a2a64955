using UnityEngine;

/// <summary>
/// A level object whose sprite follows the current level skin.
/// </summary>
public class Skin : MonoBehaviour
{
    public Sprite[] sprites;

    public void Reset()
    {
        GameController gameController = GameController.Get();
        if (gameController == null || sprites == null)
        {
            return;
        }

        int index = gameController.skinManager.levelSkin;
        if (index < 0 || index >= sprites.Length)
        {
            return;
        }

        GetComponent<SpriteRenderer>().sprite = sprites[index];
    }
}
