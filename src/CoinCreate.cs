/*
 * Flies a coin from its spot to the coin counter in the UI and then destroys it. Start sends the
 * coin straight on its way with moveStart. ShowItem can instead throw it in a springy arc first,
 * and its completion callback OnFihished then calls moveStart. When the move ends, OnItweenEnd
 * replays the counter's scale tween and destroys the coin.
 */
using UnityEngine;
using System.Collections;

public class CoinCreate : MonoBehaviour {

    private AudioSource _audio;
    private float width;
    private Vector3 TargetPos;
    private float speed = 1f;


    void Awake()
    {
        _audio = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        moveStart();
    }

    public void ShowItem(GameObject itemobj)
    {
        Vector3[] path = new Vector3[3];
        Vector3 _startPos = itemobj.transform.localPosition;

        // Random width in -25..25 is scaled by 10, so the arc drifts up to 250 units left or right
        // of the start.
        width = Random.Range(-25f, 25f);

        path[0] = _startPos;
        // The integer Range overloads give a 80..119 rise for the peak and a -50..49 landing
        // height.
        path[1] = new Vector3(_startPos.x - (width * 10f), _startPos.y + Random.Range(80, 120), _startPos.z);
        path[2] = new Vector3(_startPos.x - (width * 10f), _startPos.y + Random.Range(-50, 50), _startPos.z);


        // iTween sends the oncomplete name as a message to the moved object, so the callback has
        // to be on a script attached to itemobj.
        iTween.MoveTo(itemobj.gameObject, iTween.Hash("path", path, "time", 1.5f, "islocal", true,
            "movetopath", false, "easetype", iTween.EaseType.spring, "looptype", iTween.LoopType.none,
            "oncomplete", "OnFihished"));
    }

    void OnFihished()
    {
		Debug.Log ("OnFihished");
        moveStart();
    }

    void moveStart()
    {
        Transform _target = Singleton<GameManager>.Instance._uiRoot._coinScale.transform;

        float endX = _target.position.x;
        float endY = _target.position.y;
        float startX = this.transform.position.x;
        float startY = this.transform.position.y;

        // Divides the vertical gap by 2 to 3, so the bend point sits a third to a half of the way
        // toward the counter.
        float offsetY = (endY - startY) / Random.Range(2f, 3f);

        Vector3[] paths = new Vector3[2];
        // The bend point's x is random between the two ends, kept 0.5 inside each, and its z is 0.
        paths[0] = new Vector3(Random.Range(startX + 0.5f, endX - 0.5f), startY + offsetY, 0f);
        paths[1] = _target.transform.position;

        Hashtable hash = new Hashtable();
        hash.Add("speed", 2);
        hash.Add("path", paths);
        hash.Add("easetype", iTween.EaseType.linear);
        hash.Add("onstart", "OnItweenStart");
        hash.Add("onupdate", "OnItweenUpdate");
        hash.Add("oncomplete", "OnItweenEnd");

        iTween.MoveTo(this.gameObject, hash);
    }

    void OnItweenEnd()
    {
        Singleton<GameManager>.Instance._uiRoot._coinScale.ResetToBeginning();
        Singleton<GameManager>.Instance._uiRoot._coinScale.enabled = true;

        // The counter tween is restarted before the coin is destroyed, so the counter pulses as
        // each coin lands.
        Destroy(this.gameObject);
    }
}
