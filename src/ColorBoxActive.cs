/*
 * Toggles a panel between UpVec and DownVec with a position tween. GameManager.isPlay picks the
 * direction, and an optional TweenScale moves between the two scale vectors the same way.
 */
using UnityEngine;

public class ColorBoxActive : MonoBehaviour
{
    public TweenPosition _TweenPos;
    public Vector3 UpVec;
    public Vector3 DownVec;
    public Vector3 ScaleInvec;
    public Vector3 ScaleOutVec;
    private void Awake()
    {
        // Fetched in Awake, so this replaces any value assigned to _TweenPos in the Inspector.
        _TweenPos = GetComponent<TweenPosition>();
    }

    public void UpgradeToggle()
    {
        Vector3 adsVec = Vector3.zero;

        if (Singleton<GameManager>.Instance.SL._isNoADS)
        {
            adsVec = new Vector3(0, 150f, 0);
        }
        else
        {
            adsVec = new Vector3(0, 100f, 0);
        }

        // Only the object named "ColorTrans" has UpVec rewritten, to an offset of 150 when
        // SL._isNoADS is set and 100 otherwise. Other objects keep their own UpVec.
        if (gameObject.transform.gameObject.name == "ColorTrans")
        {
            UpVec = adsVec;
        }
        
        
        _TweenPos.from = Singleton<GameManager>.Instance.isPlay ? UpVec : DownVec;
        _TweenPos.to = Singleton<GameManager>.Instance.isPlay ? DownVec : UpVec;

        _TweenPos.ResetToBeginning();
        _TweenPos.enabled = true;

        if (gameObject.GetComponent<TweenScale>())
        {
            TweenScale _TScale = gameObject.GetComponent<TweenScale>();
            _TScale.from = Singleton<GameManager>.Instance.isPlay ? ScaleInvec : ScaleOutVec;
            _TScale.to = Singleton<GameManager>.Instance.isPlay ? ScaleOutVec : ScaleInvec;
            _TScale.ResetToBeginning();
            _TScale.enabled = true;
        }


    }

    public void EndMove()
    {
        
    }
}
