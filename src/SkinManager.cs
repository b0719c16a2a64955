/*
 * Saves the chosen character id in PlayerPrefs and reapplies it on Start. The level skin is
 * separate and is only reset to index 0 here.
 */
using System;
using UnityEngine;

/// <summary>
/// Puts the chosen character's sprites on the hero and resets the level objects' skin.
/// </summary>
public class SkinManager : MonoBehaviour
{
    [Serializable]
    public class CharacterSkin
    {
        public Sprite left;
        public Sprite right;
    }

    private const string skinKey = "game.currentSkinID";

    public PlayerController player;
    public CharacterSkin[] characters;
    public Skin[] levelObjects;
    public int levelSkin;

    void Start()
    {
        // With no saved choice, character 0 is applied.
        ApplySkin(PlayerPrefs.GetInt(skinKey, 0));
    }

    public void ChangeSkinTo(int id)
    {
        PlayerPrefs.SetInt(skinKey, id);
        ApplySkin(id);
    }

    public void SetLevelSkinToDefault()
    {
        // Each level object reads levelSkin in its Reset, so the index is set before the loop
        // runs.
        levelSkin = 0;
        for (int i = 0; i < levelObjects.Length; i++)
        {
            levelObjects[i].Reset();
        }
    }

    /// <summary>
    /// The id indexes characters directly, so it must lie within the array.
    /// </summary>
    private void ApplySkin(int id)
    {
        player.leftSprite.sprite = characters[id].left;
        player.rightSprite.sprite = characters[id].right;
    }
}
