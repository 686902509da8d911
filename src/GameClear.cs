using UnityEngine;

/// <summary>
/// Wave-clear panel: the reward and, with the coin booster, its bonus, filled by
/// UI_root.GameClearActive.
/// </summary>
public class GameClear : MonoBehaviour
{
    public UILabel Getmoney_label;
    public UILabel GetPlusMoney_label;
}
