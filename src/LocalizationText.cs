using UnityEngine;

/// <summary>
/// Puts the localized text of key on the UILabel of its object.
/// </summary>
public class LocalizationText : MonoBehaviour
{
    public string key;

    /// <summary>
    /// Looks key up (LocalizationManager) and shows the text on the label.
    /// </summary>
    public void Get()
    {
        GetComponent<UILabel>().text = LocalizationManager.GetInstance.Get(key);
    }
}
