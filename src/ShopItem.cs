/*
 * Shows one shop product; Init, called by ShopController when product info arrives, writes only
 * the price into its label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ShopItem : MonoBehaviour
{
    public Text title;
    public Text description;
    public Text price;

    public void Init(string title, string description, string price)
    {
        this.price.text = price;
    }

    public void Hide() {
        gameObject.SetActive(false);
    }


    private string FormatText(string text) {
        string newText = text;
        int firstClosingRoundBracket = text.IndexOf('(');
        if (firstClosingRoundBracket > 0) {
            newText = text.Substring(0, firstClosingRoundBracket);
        }
        return newText;
    }
}
