/*
 * Drives one selectable colour button. Awake caches its sprite, collider and scale tween. Each
 * enable replays the tween, and if isSelect_Suc is already set, it shows the blind and blocks
 * clicks. Disabling undoes this and clears the flag.
 */
using UnityEngine;

public class ChoiseColor : MonoBehaviour
{
    public GameManager.BulletColor myColor;
    UISprite _sprite;
    public UISprite _childSprite;
    public UISprite blind;
    BoxCollider _col;
    TweenScale _ts;
    public bool isSelect_Suc;

    private void Awake()
    {
        _sprite = GetComponent<UISprite>();
        _col = GetComponent<BoxCollider>();
        _ts = GetComponent<TweenScale>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// isSelect_Suc must be set before enabling to take effect here, as ColorGrid.ColorOff does.
    /// </summary>
    private void OnEnable()
    {
        _ts.ResetToBeginning();
        _ts.enabled = true; 
        if (isSelect_Suc)
        {
            blind.gameObject.SetActive(true);
            _col.enabled = false;
        }
    }

    private void OnDisable()
    {
        if (isSelect_Suc)
        {
            blind.gameObject.SetActive(false);
            isSelect_Suc = false;
            _col.enabled = true;
        }
    }


}
