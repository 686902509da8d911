using UnityEngine;

/// <summary>
/// One socket stone display: shows the socket level of the colour set by the SorketColor on the
/// same object.
/// </summary>
public class SorketView : MonoBehaviour
{
    public UILabel Lv_label;

    /// <summary>
    /// Reads its colour here rather than in Awake, since the title refreshes its views before
    /// they have ever been shown.
    /// </summary>
    public void ViewBuy()
    {
        Lv_label.text = Singleton<GameManager>.Instance.SL.SorketLv(GetComponent<SorketColor>().myColor).ToString();
    }
}
