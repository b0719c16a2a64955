using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Common.
/// </summary>
public static class Common
{
    /// <summary>
    /// Uis the text formating control.
    /// </summary>
    [Serializable]
    public struct UITextFormatingControl
    {
        public StringFormatOptions options;
        public Text textObject;

        //--------------------------

        public void Format(string tag1, string value1)
        {
            // Does nothing when no Text is assigned.
            if (textObject == null) return;
            textObject.text = options.Format(tag1, value1);
        }

        public void Format(string tag1, string value1, string tag2, string value2)
        {
            if (textObject == null) return;
            textObject.text = options.Format(tag1, value1, tag2, value2);
        }
    }

    /// <summary>
    /// UIs the localization text formating control.
    /// </summary>
    [Serializable]
    public struct UILocalizationTextFormatingControl
    {
        public string localizationResourceID;
        public Text textObject;
        private StringFormatOptions options;

        //--------------------------

        public void Format(string tag1, string value1)
        {
            if (textObject == null) return;
            Init();
            textObject.text = options.Format(tag1, value1);
        }

        public void Format(string tag1, string value1, string tag2, string value2)
        {
            if (textObject == null) return;
            Init();
            textObject.text = options.Format(tag1, value1, tag2, value2);
        }

        private void Init()
        {
            // The localized format is fetched once and cached. Later language changes do not
            // update this instance. The field is private, so Unity does not serialize it and it
            // starts out null. Each copy of the struct fetches its own.
            if (options != null) return;
            options = new StringFormatOptions();
            options.format = SmartLocalization.LanguageManager.Instance.GetTextValue(localizationResourceID);
        }
    }

    /// <summary>
    /// String format options.
    /// </summary>
    [Serializable]
    public class StringFormatOptions
    {
        public string format;

        /// <summary>
        /// Format the specified tag1 and value1.
        /// </summary>
        /// <param name="tag1">Tag1.</param>
        /// <param name="value1">Value1.</param>
        public string Format(string tag1, string value1)
        {
            // A null format throws here.
            string ret = format;
            ReplaceTag(ref ret, tag1, value1);
            return ret;
        }

        /// <summary>
        /// Format the specified tag1, value1, tag2 and value2.
        /// </summary>
        /// <param name="tag1">Tag1.</param>
        /// <param name="value1">Value1.</param>
        /// <param name="tag2">Tag2.</param>
        /// <param name="value2">Value2.</param>
        public string Format(string tag1, string value1, string tag2, string value2)
        {
            // Tags are replaced in order, so a value that contains a later tag gets replaced too.
            // With the format "{a} {b}", tag1 "{a}" and value1 "{b}", tag2 then replaces both
            // places.
            string ret = format;
            ReplaceTag(ref ret, tag1, value1);
            ReplaceTag(ref ret, tag2, value2);
            return ret;
        }

        /// <summary>
        /// Format the specified tag1, value1, tag2, value2, tag3 and value3.
        /// </summary>
        /// <param name="tag1">Tag1.</param>
        /// <param name="value1">Value1.</param>
        /// <param name="tag2">Tag2.</param>
        /// <param name="value2">Value2.</param>
        /// <param name="tag3">Tag3.</param>
        /// <param name="value3">Value3.</param>
        public string Format(string tag1, string value1, string tag2, string value2, string tag3, string value3)
        {
            string ret = format;
            ReplaceTag(ref ret, tag1, value1);
            ReplaceTag(ref ret, tag2, value2);
            ReplaceTag(ref ret, tag3, value3);
            return ret;
        }
    }

    /// <summary>
    /// Replace a tag to a string
    /// </summary>
    /// <param name="str">source string</param>
    /// <param name="tag">tag that we want to be replaced</param>
    /// <param name="what">string that we want to apply</param>
    public static void ReplaceTag(ref string str, string tag, string what)
    {
        str = str.Replace(tag, what);
    }

    // <summary>
    /// Play a random audio clip
    /// </summary>
    /// <param name="array">Source sounds array</param>
    public static void PlayRandomSound(AudioSource[] array)
    {
        // The upper bound is exclusive, so the index lies in [0, Length). An empty array leaves no
        // valid index. Null slots are skipped silently.
        int selector = UnityEngine.Random.Range(0, array.Length);
        if (array[selector] != null)
            array[selector].Play();
    }

    /// <summary>
    /// Control a array of gameobjects
    /// </summary>
    /// <param name="obj">Object array</param>
    /// <param name="isShow">Show or hide</param>
    public static void ControlGameObjectsGroup(ref GameObject[] obj, bool isShow)
    {
        // Every element must be non-null.
        for(int i = 0; i < obj.Length; i++)
        {
            obj[i].gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// Combines the textures.
    /// </summary>
    /// <returns>The textures.</returns>
    /// <param name="aBaseTexture">A base texture.</param>
    /// <param name="aToCopyTexture">A to copy texture.</param>
    public static Texture2D CombineTextures(Texture2D aBaseTexture, Texture2D aToCopyTexture)
    {
        // Pixels are paired by index, so both textures must be readable. The overlay must have at
        // least as many pixels as the base.
        int w = aBaseTexture.width;
        int h = aBaseTexture.height;

        Texture2D T2D = new Texture2D(w, h, TextureFormat.RGBA32, false);
        Color[] TxA = aBaseTexture.GetPixels();
        Color[] TxB = aToCopyTexture.GetPixels();
        Color[] TxDesti = new Color[TxA.Length];

        int max = TxA.Length;
        for (int i = 0; i < max; i++)
        {
            // Blends by the overlay's alpha: 1 takes the overlay, 0 keeps the base, 0.5 mixes half
            // of each. The output alpha is blended the same way.
            TxDesti[i] = Color.Lerp(TxA[i], TxB[i], TxB[i].a);
        }

        T2D.SetPixels(TxDesti);
        // Uploads to the GPU without generating mipmaps. The caller owns the new texture.
        T2D.Apply(false);

        return T2D;
    }
}
