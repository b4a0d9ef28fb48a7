using UnityEngine;

/// <summary>
/// The base of the hall's popups: while one is active it is in UIManagerMain's list of open popups,
/// so the back key closes the latest.
/// </summary>
public class PopupEvent : MonoBehaviour
{
    void OnEnable()
    {
        if (UIManagerMain.GetSingleton() != null)
            UIManagerMain.GetSingleton().AddOpenPopup(this);
    }

    void OnDisable()
    {
        if (UIManagerMain.GetSingleton() != null)
            UIManagerMain.GetSingleton().RemoveOpenPopup(this);
    }

    /// <summary>
    /// Each popup hides in its own way; it leaves the list of open popups once it is inactive.
    /// </summary>
    public virtual void HideView()
    {
    }
}
