/*
 * ColorNode that caches the Color_Boss found on itself or a parent in Awake.
 */
using UnityEngine;
public class Color_Soldier : ColorNode
{
    public Color_Boss _Boss;
    void Awake() {
        _Boss = GetComponentInParent<Color_Boss>();
    }
}
