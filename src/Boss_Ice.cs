/*
 * Ice effect whose box collider is made square from the sprite width on enable. The collider is
 * switched on only from animation frame 3 until the final frame, when the object deactivates, and
 * enemies touching it get a blue attack with fixed arguments. MoveToTarget instead flies it along
 * a curved iTween path to TargetTrans and deactivates it on arrival.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss_Ice : MonoBehaviour {
    BoxCollider2D _col;
    public Transform TargetTrans;
    public TweenScale _ts;
    public UI2DSpriteAnimation _anim;
    public UI2DSprite _2dSprite;
    public List<EnemyColor> EnemyList = new List<EnemyColor>();
    void Awake() {
        _col = GetComponent<BoxCollider2D>();
        _anim = GetComponent<UI2DSpriteAnimation>();
        _2dSprite = GetComponent<UI2DSprite>();
    }
    void OnEnable() {
        _col.enabled = false;
        float size = _2dSprite.width;
        _col.size = new Vector2(size, size);
        StartCoroutine(Ice_cool());
    }

    private IEnumerator Ice_cool()
    {
        while (true)
        {
            yield return null;
            // The collider turns on from frame 3. At the last frame it turns off and the object
            // deactivates, which also ends this coroutine, since the loop never breaks on its own.
            if (_anim.frameIndex >= 3 && _col.enabled.Equals(false))
            {
                _col.enabled = true;
            }
            if (_anim.frameIndex == _anim.frames.Length - 1)
            {
                _col.enabled = false;
                gameObject.SetActive(false);
            }
           
        }
    }

    public void MoveToTarget()
    {

        

    
        float Pos_X2 = TargetTrans.transform.position.x;
        float Pos_Y2 = TargetTrans.transform.position.y;
        float Pos_X1 = transform.position.x;
        float Pos_Y1 = transform.position.y;
        // The midpoint rises by a third to a half of the vertical gap. For example, Y1 0, Y2 3 and
        // a draw of 2.5 put it at y 1.2, with x drawn between the two ends inset by 0.2.
        float AddPos_Y = (Pos_Y2 - Pos_Y1) / UnityEngine.Random.Range(2f, 3f);
        Vector3[] path = new Vector3[2] {  
            new Vector3(UnityEngine.Random.Range(Pos_X1+0.2f, Pos_X2-0.2f), Pos_Y1 + AddPos_Y, 0),
            TargetTrans.transform.position };




        Hashtable moveOption = new Hashtable();
        moveOption.Add("speed", 1);
        moveOption.Add("path", path);
        moveOption.Add("easetype", iTween.EaseType.linear);
        // iTween calls these handlers by name; only the completion handler does anything.
        moveOption.Add("onstart", "OnItweenStart");
        moveOption.Add("onupdate", "OnItweenUpdate");
        moveOption.Add("oncomplete", "OnItweenEnd");
        iTween.MoveTo(this.gameObject, moveOption);

    }
    void OnItweenStart()
    {
        
    }
    void OnItweenUpdate()
    {
        
    }
    void OnItweenEnd()
    {
        gameObject.SetActive(false);
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == Shared.Enemy())
        {
            EnemyColor _e = col.gameObject.GetComponent<EnemyColor>();
            _e.GetAttack(GameManager.BulletColor.blue,true, 0);
        }
    }
}
