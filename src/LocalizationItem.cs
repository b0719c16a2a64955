/*
 * Binds uGUI Button, Text and Image components to SmartLocalization keys and swaps in the active
 * language's content when Localize is called. Text items take a string value, while Image and
 * Button items build new sprites from localized textures. Any lookup that comes back empty leaves
 * the component as it was.
 */
using System;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public abstract class LocalizationItem<T>
{
    public T obj;
    public string key;

    public abstract void Localize();
}

[Serializable]
public class LocalizationUiButton : LocalizationItem<Button>
{
    public string hightlightedSpriteKey;
    public string pressedSpriteKey;
    public string disabledSpriteKey;

    //------------------------------

    public override void Localize()
    {
        if (obj == null) return;
        var go = obj.gameObject;
        var img = go.GetComponent<Image>();
        if (img == null) return;
        // SpriteState is a struct, so this is a copy; the edits below only take effect once it is
        // assigned back to the button.
        var state = obj.spriteState;

        var sprite = UpdateImage(key, img.sprite);
        if (sprite != null) img.sprite = sprite;

        sprite = UpdateImage(hightlightedSpriteKey, state.highlightedSprite);
        if (sprite != null) state.highlightedSprite = sprite;

        sprite = UpdateImage(pressedSpriteKey, state.pressedSprite);
        if (sprite != null) state.pressedSprite = sprite;

        sprite = UpdateImage(disabledSpriteKey, state.disabledSprite);
        if (sprite != null) state.disabledSprite = sprite;

        obj.spriteState = state;
    }

    /// <summary>
    /// Returns null, meaning keep the current sprite, when that state has no sprite, the key is
    /// empty or no texture is found. The new sprite covers the whole texture and reuses the old
    /// sprite's pivot and pixelsPerUnit values.
    /// </summary>
    private Sprite UpdateImage(string textureKey, Sprite spr)
    {
        if (spr == null) return null;
        if (string.IsNullOrEmpty(textureKey)) return null;
        var texture = LanguageManager.Instance.GetTexture(textureKey) as Texture2D;
        if (texture == null) return null;
        var pivot = spr.pivot;
        var ppu = spr.pixelsPerUnit;
        var sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), pivot, ppu);
        return sprite;
    }
}

[Serializable]
public class LocalizationUiText : LocalizationItem<Text>
{
    public override void Localize()
    {
        if (obj == null) return;
        // An empty or missing value is logged and the old text is kept.
        var value = LanguageManager.Instance.GetTextValue(key);
        if (string.IsNullOrEmpty(value))
        {
            Debug.Log("null value of key:" + key);
            return;
        }

        obj.text = value;

        // If an object tagged CnFontObj exists, its Text font is copied onto this label; it
        // expects that object to carry a Text component.
        var cnFonts = GameObject.FindWithTag("CnFontObj");
        if (cnFonts != null)
        {
            obj.font = cnFonts.GetComponent<Text>().font;
        }

    }
}

[Serializable]
public class LocalizationUiImage : LocalizationItem<Image>
{
    public override void Localize()
    {
        if (obj == null) return;
        var texture = LanguageManager.Instance.GetTexture(key) as Texture2D;
        if (texture == null)
        {
            Debug.Log("LocalizationUiImage: can't find texture by key: '" + key + "'");
            return;
        }
        // Expects the Image to already have a sprite, since its pivot and pixelsPerUnit are reused
        // for the new one.
        var pivot = obj.sprite.pivot;
        var ppu = obj.sprite.pixelsPerUnit;
        var sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), pivot, ppu);
        obj.sprite = sprite;
    }
}
