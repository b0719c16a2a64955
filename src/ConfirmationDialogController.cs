using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message box with Yes and No buttons. The callbacks get the parameters passed to Show.
/// </summary>
public class ConfirmationDialogController : MonoBehaviour
{
    public Text message;
    public Text caption;

    private Action<object[]> onYes;
    private Action<object[]> onNo;
    private object[] parameters;

    public void Show(string messageText, string captionText, Action<object[]> onYes, Action<object[]> onNo, params object[] parameters)
    {
        this.onYes = onYes;
        this.onNo = onNo;
        this.parameters = parameters;

        this.message.text = messageText;
        this.caption.text = captionText;

        GetComponent<UIGroupController>().Show();
    }

    public void OnYesSelected()
    {
        Close(this.onYes);
    }

    public void OnNoSelected()
    {
        Close(this.onNo);
    }

    public void SetFont(Font font)
    {
        this.message.font = font;
        this.caption.font = font;
    }

    /// <summary>
    /// Clears the stored callbacks before calling, so a callback may open this dialog again.
    /// </summary>
    private void Close(Action<object[]> callback)
    {
        object[] param = this.parameters;
        this.onYes = null;
        this.onNo = null;
        this.parameters = null;

        GetComponent<UIGroupController>().Hide();

        if (callback != null)
        {
            callback(param);
        }
    }
}
