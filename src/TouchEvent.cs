using UnityEngine;

/// <summary>
/// The board's touch input; the game switches it on and off through enabled, and during a wave a
/// touch does nothing. A tap on a slot opens the colour picker there (again on that slot closes it);
/// in the picker a colour is marked, then Create puts a unit of it on an empty slot and Cure changes
/// a live unit to it, each for its price. A live unit dragged off its slot is lifted, and released
/// over another slot swaps places with what is there, unless that makes a cluster over three.
/// </summary>
public class TouchEvent : MonoBehaviour
{
    public ColorGrid colorGrid;
    PlayerSlot _openSlot;
    PlayerSlot _pressSlot;
    Collider _pressButton;
    bool isDrag;
    GameManager.BulletColor _selectColor = GameManager.BulletColor.none;

    void Update()
    {
        if (Singleton<GameManager>.Instance.isPlay)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            _pressButton = TouchedButton();
            _pressSlot = _pressButton == null ? TouchedSlot() : null;
        }
        else if (Input.GetMouseButton(0))
        {
            // A live unit is lifted once the touch leaves its slot.
            if (!isDrag && _pressSlot != null && _pressSlot.GetPlayer().isLive && TouchedSlot() != _pressSlot)
            {
                isDrag = true;
                _pressSlot.moveItem(_pressSlot.GetItem());
                BackGroundAlpha(true);
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (_pressButton != null && _pressButton == TouchedButton())
            {
                ButtonTap(_pressButton);
            }
            else if (isDrag)
            {
                Drop(TouchedSlot());
            }
            else if (_pressSlot != null && _pressSlot == TouchedSlot())
            {
                SlotTap(_pressSlot);
            }
            _pressButton = null;
            _pressSlot = null;
            isDrag = false;
        }
    }

    Vector3 TouchPoint()
    {
        return Singleton<GameManager>.Instance.GameCamera.ScreenToWorldPoint(Input.mousePosition);
    }

    /// <summary>
    /// The picker's colour, Create or Cure under the touch while the picker is open.
    /// </summary>
    Collider TouchedButton()
    {
        RaycastHit hit;
        Ray ray = Singleton<GameManager>.Instance.GameCamera.ScreenPointToRay(Input.mousePosition);
        if (colorGrid.gameObject.activeSelf && Physics.Raycast(ray, out hit) && hit.collider.transform.parent == colorGrid.transform)
        {
            return hit.collider;
        }
        return null;
    }

    PlayerSlot TouchedSlot()
    {
        foreach (Collider2D col in Physics2D.OverlapPointAll(TouchPoint()))
        {
            PlayerSlot slot = col.GetComponent<PlayerSlot>();
            if (slot != null)
            {
                return slot;
            }
        }
        return null;
    }

    void SlotTap(PlayerSlot slot)
    {
        if (colorGrid.gameObject.activeSelf && _openSlot == slot)
        {
            CloseGrid();
            return;
        }
        PlayerManager PM = Singleton<GameManager>.Instance.PM;
        colorGrid.gameObject.SetActive(false);
        _openSlot = slot;
        _selectColor = GameManager.BulletColor.none;
        colorGrid.transform.position = slot.transform.position;
        // Placed before it opens, as a shaking button returns to where it was when enabled.
        colorGrid.ColorNodePos(PM.color_Grid.ColorPos(slot));
        colorGrid.gameObject.SetActive(true);
        colorGrid.MaxColorCheck(slot.GetItem().GetComponentInChildren<SearChingBox>().CheckColor());
        colorGrid.money_Label.text = string.Format("{0}", GameManager.getCommaPrice(PM.GetCreateNeedMoney()));
        colorGrid.cure_Label.text = string.Format("{0}", GameManager.getCommaPrice(PM.GetChangeNeedMoney()));
        colorGrid.CureBlind.SetActive(Singleton<GameManager>.Instance.money < PM.GetChangeNeedMoney());
    }

    void ButtonTap(Collider button)
    {
        ChoiseColor choise = button.GetComponent<ChoiseColor>();
        bool isLive = _openSlot.GetPlayer().isLive;
        if (choise != null && !choise.blind.gameObject.activeSelf)
        {
            _selectColor = choise.myColor;
            colorGrid.ColorIconSetting(_selectColor);
        }
        else if (button.gameObject == colorGrid.CreateObj && !isLive)
        {
            Buy(colorGrid.CreateObj, Singleton<GameManager>.Instance.PM.GetCreateNeedMoney());
        }
        else if (button.gameObject == colorGrid.CureObj && isLive)
        {
            Buy(colorGrid.CureObj, Singleton<GameManager>.Instance.PM.GetChangeNeedMoney());
        }
    }

    /// <summary>
    /// Pays as upgrades pay and creates or recolours the open slot's unit; short of money the
    /// button shakes and nothing changes.
    /// </summary>
    void Buy(GameObject button, int price)
    {
        if (_selectColor == GameManager.BulletColor.none)
        {
            return;
        }
        if (Singleton<GameManager>.Instance.money < price)
        {
            button.GetComponent<ShakeEvent>().ShakeCamera(0.3f, 2f, 1);
            return;
        }
        Singleton<GameManager>.Instance.CoinNumberPlusStart(-price);
        if (button == colorGrid.CreateObj)
        {
            _openSlot.SetPlayer(_selectColor);
        }
        else
        {
            _openSlot.GetPlayer().SetColor(_selectColor);
        }
        Singleton<GameManager>.Instance._uiRoot.DoubleScoreViewUpdate();
        CloseGrid();
    }

    void CloseGrid()
    {
        colorGrid.gameObject.SetActive(false);
        _openSlot = null;
        _selectColor = GameManager.BulletColor.none;
    }

    /// <summary>
    /// Over another slot the two swap, unless the lifted colour would count more than three there;
    /// else the unit drops back on its own slot.
    /// </summary>
    void Drop(PlayerSlot slot)
    {
        GameObject item = _pressSlot.GetItem();
        SearChingBox box = item.GetComponentInChildren<SearChingBox>();
        if (slot != null && slot != _pressSlot && slot.GetItem().GetComponentInChildren<SearChingBox>().DragColorCheck(box._Player.myColor, box) <= 3)
        {
            GameObject other = slot.GetItem();
            slot.CatchedItem(item);
            _pressSlot.CatchedItem(other);
        }
        else
        {
            _pressSlot.CatchedItem(item);
        }
        BackGroundAlpha(false);
        foreach (Player p in Singleton<GameManager>.Instance.PM.myPlayers)
        {
            p.GetComponentInChildren<SearChingBox>().GridReset();
        }
        Singleton<GameManager>.Instance._uiRoot.DoubleScoreViewUpdate();
    }

    void BackGroundAlpha(bool isActive)
    {
        foreach (PlayerSlot slot in Singleton<GameManager>.Instance.PM.myPlayerSlots)
        {
            slot.BackGroundAlpha(isActive);
        }
    }
}
