using UnityEngine;

/// <summary>
/// Colour explanation panel. Each label array is indexed by colour in the order red, yellow,
/// green, blue (BulletColor 1 to 4).
/// </summary>
public class ColorExplain : MonoBehaviour
{
    public UILabel[] Lv_labels;
    public UILabel[] power_labels;
    public UILabel[] time_labels;

    public void ViewUpdate()
    {
        for (int i = 0; i < Lv_labels.Length; i++)
        {
            GameManager.BulletColor color = (GameManager.BulletColor)(i + 1);
            Lv_labels[i].text = string.Format("Lv.{0}", Singleton<GameManager>.Instance.PM.Get_Level(color));
            power_labels[i].text = Singleton<GameManager>.Instance.Battle_Action.GetDamage(color, 0).ToString();
            time_labels[i].text = Singleton<GameManager>.Instance.Battle_Action.ColorCoolTime(color).ToString("F1");
        }
    }
}
