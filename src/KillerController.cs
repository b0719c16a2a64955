/*
 * Restores a killer object for reuse: Reset re-enables its SpriteRenderer if there is one and
 * resets the Skin found in Start, skipping whichever is missing.
 */
using UnityEngine;

public class KillerController : MonoBehaviour {
    GameController gameController;
    Skin skin;

    void Start()
    {
        gameController = GameController.Get();

        skin = gameObject.GetComponent<Skin>();
        if (!skin) {
            Debug.Log("Can't find 'Skin' component of object");
            return;
        }
    }

    
    public void Reset()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr) {
            sr.enabled = true;
        }

        if (skin) {
            skin.Reset();
        }
    }
}
