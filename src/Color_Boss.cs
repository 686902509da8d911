/*
 * Boss piece that reacts to collected souls. Each SoulAdd call made while play is on and the boss
 * is ready pulses the BossCircle. On a 60 percent roll it also switches on either the red or the
 * ice object and starts a cooldown coroutine. The cooldown clears isActive, so further souls are
 * ignored until it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Color_Boss : ColorNode
{    
    public UISprite _sprite;
    [SerializeField]
    public List<Color_Center> ColorCenters = new List<Color_Center>();
    public List<Color_Soldier> ColorSoldiers = new List<Color_Soldier>();

    public GameObject Ice_obj;
    public GameObject Red_Obj;
    public GameObject Yellow_obj;
    public GameObject Green_obj;
    public Color_BossCircle BossCircle;
    public bool isActive;
    public int SoulCount;
    
    public float AroundSpeed = 0.1f;
    public int offset = 5;
    void Start()
    {
        isBoss = true;
        isActive = true;
        hp = 100;
    }
    public void SoulAdd()
    {
        if (Singleton<GameManager>.Instance.isPlay.Equals(false))
            return;
        if (isActive == false)
        {
            return;
        }
        BossCircle.AddSoul();
        // Random.Range with ints excludes the upper bound, so it returns 0 to 99 and 60 of those
        // values pass. The circle pulse above runs whether or not the roll passes.
        if (Random.Range(0, 100) < 60)
        {
            int red = Singleton<GameManager>.Instance.PM.ColorCount(GameManager.BulletColor.red);
            int blue = Singleton<GameManager>.Instance.PM.ColorCount(GameManager.BulletColor.blue);
            int green = Singleton<GameManager>.Instance.PM.ColorCount(GameManager.BulletColor.green);
            int yellow = Singleton<GameManager>.Instance.PM.ColorCount(GameManager.BulletColor.yellow);          
            

            if (Singleton<GameManager>.Instance.isPlay)
            {
                // Range(0, 2) yields 0 or 1, which gives each attack object an even chance.
                int atk = Random.Range(0, 2);
                if(atk == 0)
                {
                    Red_Obj.SetActive(true);
                }
                else
                {
                    Ice_obj.gameObject.SetActive(true);
                }
                StartCoroutine(E_CoolTime());
            }
        }
    }
    IEnumerator E_CoolTime()
    {
        float rateTime = 0f;
        isActive = false;
        while (isActive.Equals(false))
        {
            // Elapsed time is scaled by GameSpeed, so at GameSpeed 2 the 30-unit threshold is
            // reached after about 15 real seconds, and SoulAdd stays blocked the whole time.
            rateTime += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
            if (rateTime > 30f)
            {
                isActive = true;
                break;
            }
            Debug.Log("SkillRateTime");
            yield return null;
        }
    }
}
