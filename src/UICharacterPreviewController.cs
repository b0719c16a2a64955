/*
 * Drives one character tile in the selection list. InitObj caches the tile's button and images and
 * wires a click that forwards the tile's id to the game's character selector. SetOpen, SetOpening
 * and SetClose then switch the tile between its unlocked, in-progress and locked looks. InitObj
 * has to run first because the other methods use the cached components.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class UICharacterPreviewController : MonoBehaviour
{
    public GameObject baseObj, character, lockObj;
    public Text textToComplete;
    public Text charName;

    private int id;
    private Button btn;
    private Image icon;
    private Image baseObjIcon;

    public void InitObj(int id, string name)
    {
        this.id = id;
        btn = character.GetComponent<Button>();
        AddListner(btn);
        icon = character.GetComponent<Image>();
        baseObjIcon = baseObj.GetComponent<Image>();
        charName.text = name;
    }

    public void SetIcon(Sprite newIcon)
    {
        icon.sprite = newIcon;
    }

    public void SetOpen()
    {
        lockObj.SetActive(false);
        textToComplete.gameObject.SetActive(false);
        charName.gameObject.SetActive(true);
        btn.interactable = true;
    }

    public void SetOpening(float percentToOpen)
    {
        lockObj.SetActive(true);
        textToComplete.gameObject.SetActive(true);
        // Shows one decimal place, e.g. 42.36 becomes "42.4%", with the decimal separator of the
        // current culture.
        textToComplete.text = String.Format("{0:N1}%", percentToOpen);
        charName.gameObject.SetActive(false);
        btn.interactable = false;
    }

    public void SetClose()
    {
        lockObj.SetActive(true);
        textToComplete.gameObject.SetActive(false);
        charName.gameObject.SetActive(false);
        btn.interactable = false;
    }

    /// <summary>
    /// Swaps the background sprite; UISelectCharacter uses it to mark the selected and unselected
    /// tiles.
    /// </summary>
    public void SetActive(Sprite icon)
    {
        baseObjIcon.sprite = icon;
    }

    public int GetID()
    {
        return id;
    }

    private void AddListner(Button b)
    {
        btn.onClick.AddListener(() => { OnCharacterSelect(); });
    }

    private void OnCharacterSelect()
    {
        GameController gameControler = GameController.Get();
        gameControler.controllers.selectCharacter.OnCharacterSelect(id);
    }
}
