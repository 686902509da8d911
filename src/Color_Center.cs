/*
 * Boss-side node that finds its Color_Boss among its parents on Awake and overrides Fire with no
 * action.
 */
using UnityEngine;
using System.Collections.Generic;

public class Color_Center : ColorNode
{    
    public Color_Boss _Boss;
    public List<Color_Center> _CloseColor = new List<Color_Center>();
    void Awake()
    {
        _Boss = GetComponentInParent<Color_Boss>();
    }
    public override void Fire()
    {

    }
}
