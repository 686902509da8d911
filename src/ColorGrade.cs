using UnityEngine;

/// <summary>
/// Marker over a colour line outside play, showing the line's grade.
/// </summary>
public class ColorGrade : MonoBehaviour
{
    public UILabel grade_label;

    public void ColorOn(int grade)
    {
        grade_label.text = grade.ToString();
    }
}
