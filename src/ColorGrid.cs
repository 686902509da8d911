/*
 * Runs the colour-choice popup. It lays out four ChoiseColor buttons plus create and cure buttons
 * around a node, and marks which colours are blocked or selected. OnEnable replays the open tween
 * and blinds the create button when money is short. OnDisable restores each button's colour
 * sprite. Blocking works through each child's blind and isSelect_Suc, which ChoiseColor reads on
 * its own enable.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorGrid : MonoBehaviour
{
    #region 컬러 그리드에 들어갈 오브젝트
    public GameObject _background;
    public GameObject CreateObj;
    public GameObject CureObj;
    public GameObject CreateBlind;
    public GameObject CureBlind;
    public UILabel money_Label;
    public UILabel cure_Label;
    public TweenScale _ts;
    AudioSource _audio;
    public bool isSelect;
    public List<ChoiseColor> Colors = new List<ChoiseColor>();
    #endregion

    public void MaxColorCheck(List<GameManager.BulletColor> ColorList)
    {
        // Every blind is cleared first, so only colours in ColorList end up blocked. A duplicate
        // in the list just blinds the same button again.
        for (int i = 0; i < Colors.Count; i++)
        {
            if (Colors[i].blind.gameObject.activeSelf)
            {
                Colors[i].blind.gameObject.SetActive(false);
                Colors[i].isSelect_Suc = false;
            }
        }
        for (int i = 0; i < ColorList.Count; i++)
        {
            ColorOff(ColorList[i]);
        }
    }
    
        

    private void ColorOff(GameManager.BulletColor color)
    {
        // Every button with a matching myColor is blinded, not only the first one.
        for(int i = 0; i < Colors.Count; i++)
        {
            if(Colors[i].myColor == color)
            {
                Colors[i].blind.gameObject.SetActive(true);
                Colors[i].isSelect_Suc = true;
            }
        }
    }

    private void Awake()
    {
        _audio = GetComponent<AudioSource>();
    }
    private void OnEnable()
    {
        // The background goes back to the world origin, and z is clamped to at most -0.5.
        _background.transform.position = Vector3.zero;
        _ts.ResetToBeginning();
        _ts.enabled = true;
        if(transform.localPosition.z > -0.5f)
        {
            Vector3 localPosition = transform.localPosition;
            localPosition.z = -0.5f;
            transform.localPosition = localPosition;
        }
        int money = Singleton<GameManager>.Instance.money;
        int needMoney = Singleton<GameManager>.Instance.PM.GetCreateNeedMoney();

        // For example, with 90 money and a need of 100, the create button shakes and its blind
        // appears. Equal amounts leave it usable.
        if (money < needMoney)
        {
            ShakeEvent shake = CreateObj.GetComponent<ShakeEvent>();
            shake.ShakeCamera(0.3f, 2f, 1);
            CreateBlind.SetActive(true);
        }
        else
        {
            CreateBlind.SetActive(false);
        }
    }

    private void OnDisable()
    {
        // Restores each button's own colour sprite and size, undoing the cure icon that
        // ColorIconSetting may have set.
        for (int i = 0; i < Colors.Count; i++)
        { 
            Colors[i]._childSprite.spriteName = Shared.GetColorSpriteName(Colors[i].myColor);
            Vector2 sizeVec = Shared.GetColorSpriteSize(Colors[i].myColor);

            Colors[i]._childSprite.width = (int)sizeVec.x;
            Colors[i]._childSprite.height = (int)sizeVec.y;
            Colors[i].isSelect_Suc = false;
        }
    }

    /// <summary>
    /// 클릭한 노드와 클릭하지 않는 색상을 구분하는 함수 A타입
    /// </summary>
    /// <param name="color"></param>
    public void ColorIconSetting(GameManager.BulletColor color)
    {
        for (int i = 0; i < Colors.Count; i++)
        {
            Colors[i].isSelect_Suc = false;
            if (Colors[i].myColor == color)
            {
                // Only the matching colour shows the 78 by 78 cure icon and is flagged selected.
                // All others get their colour sprite back.
                Colors[i]._childSprite.spriteName = "cureIcon";
                Colors[i]._childSprite.width = 78;
                Colors[i]._childSprite.height = 78;
                Colors[i].isSelect_Suc = true;
            }
            else
            {
                Colors[i]._childSprite.spriteName = Shared.GetColorSpriteName(Colors[i].myColor);
                Vector2 sizeVec = Shared.GetColorSpriteSize(Colors[i].myColor);

                Colors[i]._childSprite.width = (int)sizeVec.x;
                Colors[i]._childSprite.height = (int)sizeVec.y;
                Colors[i].isSelect_Suc = false;
            }

        }
    }
    /// <summary>
    /// 노드 포지션 위치 변환 함수 B타입
    /// </summary>
    /// <param name="Dir"></param>
    public void ColorNodePos(Vector3 Dir)
    {
        Vector3 ColorUpTrans = Vector3.zero;
        Vector3 ColorDownTrans = Vector3.zero;
        Vector3 ColorRightTrans = Vector3.zero;
        Vector3 ColorLeftTrans = Vector3.zero;
        Vector3 ColorRightDownTrans = Vector3.zero;
        Vector3 ColorRightUpTrans = Vector3.zero;

        //Right
        if (Dir == Vector3.right)
        {
            ColorUpTrans = new Vector3(0, 80, 0);
            ColorDownTrans = new Vector3(0, -80, 0);
            ColorRightTrans = new Vector3(80, 0, 0);
            ColorLeftTrans = new Vector3(-80, 0, 0);
            ColorRightDownTrans = new Vector3(-110, -80, 0);
            ColorRightUpTrans = new Vector3(-110, 80, 0);
        }
        //Down
        else if (Dir == Vector3.down)
        {
            ColorUpTrans = new Vector3(0, 80,0);
            ColorDownTrans = new Vector3(0, -80, 0);
            ColorRightTrans = new Vector3(-80, 45, 0);
            ColorLeftTrans = new Vector3(-80, -45, 0);
            ColorRightDownTrans = new Vector3(-110, -120, 0);
            ColorRightUpTrans = new Vector3(-110, 120, 0);
        }
        //Left
        else if (Dir == Vector3.left)
        {
            ColorUpTrans = new Vector3(0, 80, 0);
            ColorDownTrans = new Vector3(0, -80, 0);
            ColorRightTrans = new Vector3(80, 0, 0);
            ColorLeftTrans = new Vector3(-80, 0, 0);
            ColorRightDownTrans = new Vector3(110, -80, 0);
            ColorRightUpTrans = new Vector3(110, 80, 0);
        }
        //Up
        else if (Dir == Vector3.up)
        {
            ColorUpTrans = new Vector3(0, 80, 0);
            ColorDownTrans = new Vector3(0, -80, 0);
            ColorRightTrans = new Vector3(80, 45, 0);
            ColorLeftTrans = new Vector3(80, -45, 0);
            ColorRightDownTrans = new Vector3(110, -120, 0);
            ColorRightUpTrans = new Vector3(110, 120, 0);
        }
        else if(Dir == Vector3.zero)
        {
            ColorUpTrans = new Vector3(0, 80, 0);
            ColorDownTrans = new Vector3(0, -80, 0);
            ColorRightTrans = new Vector3(80, 0, 0);
            ColorLeftTrans = new Vector3(-80, 0, 0);
            ColorRightDownTrans = new Vector3(110, -85, 0);
            ColorRightUpTrans = new Vector3(-110, -85, 0);
        }
        // Colors needs at least four entries, filling the up, down, right and left slots in that
        // order.
        Colors[0].transform.localPosition = ColorUpTrans;
        Colors[1].transform.localPosition = ColorDownTrans;
        Colors[2].transform.localPosition = ColorRightTrans;
        Colors[3].transform.localPosition = ColorLeftTrans;
        CreateObj.transform.localPosition = ColorRightDownTrans;
        CureObj.transform.localPosition = ColorRightUpTrans;
    }


  
}
