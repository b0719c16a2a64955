using UnityEngine;

/// <summary>
/// Shows and hides a panel through its CanvasGroup. The GameObject stays active, so the panel's
/// scripts still get Start at scene load.
/// </summary>
public class UIGroupController : MonoBehaviour
{
    private CanvasGroup canvasGroup;

    void Awake()
    {
        GetCanvasGroup();
    }

    public void Show()
    {
        SetVisible(true);
    }

    public void Hide()
    {
        SetVisible(false);
    }

    private void SetVisible(bool visible)
    {
        CanvasGroup group = GetCanvasGroup();
        group.alpha = visible ? 1f : 0f;
        group.interactable = visible;
        group.blocksRaycasts = visible;
    }

    private CanvasGroup GetCanvasGroup()
    {
        if (canvasGroup == null)
        {
            canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }
        return canvasGroup;
    }
}
