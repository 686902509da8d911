/*
 * Grid of player slots that saves, restores and points the players in them. Awake gathers the
 * PlayerSlot children in hierarchy order, and each slot's list index is the node number that Save
 * and PrevSave write and LoadApply reads back. ColorPos turns certain slot positions into a
 * direction, and InGameGoHome has each linked grid call HomeCancel on its line creators.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class Color_Grid : MonoBehaviour
{
    public Color_Grid[] Slots;
    
    public List<PlayerSlot> PlayerNode = new List<PlayerSlot>();
    public PlayerSlot[] Slot;

    public GameObject[] LineCreates;

    public float Slots_offset;
	public float Slot_offset;

    public float yOffset;
    
    public Vector3 TargetDir;
    void Awake()
    {
        // The result includes a PlayerSlot on this object itself and, by default, only active
        // children.
        Slot = transform.GetComponentsInChildren<PlayerSlot>();
        for (int n = 0; n < Slot.Length; n++)
        {
            PlayerNode.Add(Slot[n]);
        }
    }
    void Start()
    {
    }
    void Update()
    {
    }
    public bool Save()
    {
        for (int n = 0; n < PlayerNode.Count; n++)
        {
            if (PlayerNode[n].GetPlayer().isLive)
            {
                // Hit points are cut to an int and raised to at least 1, so 0.4 is saved as 1.
                // Dead players are not written at all.
                int save = (int)PlayerNode[n].GetPlayer().hp;
                if (save < 1)
                    save = 1;
                Singleton<GameManager>.Instance.save_Load.NodeSave(n.ToString(), PlayerNode[n].GetPlayer().myColor.ToString(), save.ToString());
            }
        }
        return true;
    }
    public bool PrevSave()
    {
        // The previous-save string is cleared before the entries are written again.
        Singleton<GameManager>.Instance.SL.prev_node_Save = string.Empty;

        for (int n = 0; n < PlayerNode.Count; n++)
        {
            if (PlayerNode[n].GetPlayer().isLive)
            {
                int save = (int)PlayerNode[n].GetPlayer().hp;
                if (save < 1)
                    save = 1;
                Singleton<GameManager>.Instance.save_Load.PrevNodeSave(n.ToString(), PlayerNode[n].GetPlayer().myColor.ToString(), save.ToString());
            }
        }
        return true;
    }
    public Vector3 ColorPos(PlayerSlot _currentPlayerSlot)
    {
        Vector3 colorDir = Vector3.zero;
        if (PlayerNode.Contains(_currentPlayerSlot))
        {
            // Only indices 3 and 12 (right), 8 (down), 4 (up) and 0 and 9 (left) get a direction.
            // Any other slot, or a slot not in this grid, gives Vector3.zero. Reaching the later
            // checks needs at least 13 slots.
            if (PlayerNode[3] == _currentPlayerSlot || PlayerNode[12] == _currentPlayerSlot)
            {
                colorDir =Vector3.right;
            }
            else if (PlayerNode[8] == _currentPlayerSlot)
            {
                colorDir = Vector3.down;
            }
            else if (PlayerNode[4] == _currentPlayerSlot)
            {
                colorDir = Vector3.up;
            }
            else if (PlayerNode[0] == _currentPlayerSlot || PlayerNode[9] == _currentPlayerSlot)
            {
                colorDir = Vector3.left;
            }
        }
        
        return colorDir;
    }
    public void LoadApply(string nodeNumber,string color,string hp)
    {
        // int.Parse throws on text that is not a whole number, and nodeNum must be a valid index
        // into PlayerNode.
        int nodeNum = int.Parse(nodeNumber);
        int HpNum = int.Parse(hp);
        GameManager.BulletColor LoadColor = Shared.GetStringColor(color);
        PlayerNode[nodeNum].GetPlayer().LoadSetColor(LoadColor, HpNum);
    }
    public void InGameGoHome()
    {        
        for (int n = 0; n < Slots.Length; n++)
        {
            Slots[n].LineCheck();
        }
    }
    public void LineCheck()
    {
        for(int n=0; n<LineCreates.Length; n++)
        {
            Color_LineCreate lineCreate = LineCreates[n].GetComponent<Color_LineCreate>();
            lineCreate.HomeCancel();
        }
    }
}
