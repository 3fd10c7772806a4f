using UnityEngine.UI;

/// <summary>
/// A bar filled by fillAmount.
/// </summary>
public class UIProgressBar : Image
{
}
