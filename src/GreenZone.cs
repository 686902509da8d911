/*
 * Green damage zone: while enabled it tracks enemies inside its trigger, and on each scaled-time
 * tick it gives every one of them a green attack. It deactivates itself after four ticks or when
 * play stops. The collider radius is reset to half the sprite width every frame, so resizing the
 * sprite resizes the hit area.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GreenZone : MonoBehaviour {
    public int levelCount;
    public UISprite _sprite;
    public CircleCollider2D col = null;
    public List<EnemyColor> ZoneInEnemts = new List<EnemyColor>();
    void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(E_GreenZone());
    }
    private IEnumerator E_GreenZone() {
        float rateTime = 0;
        float SkillActiveTime = 0;
        int attackCount = 0;
		bool isActive = true;
        while (isActive.Equals(true))
        {
            yield return null;

            col.radius = _sprite.width / 2;
            rateTime += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
            // This timer runs three times faster than scaled time, so a tick fires about every
            // third of a second. At GameSpeed 1 and 60 fps each frame adds 0.05, and the 21st
            // frame passes 1.
            SkillActiveTime += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed * 3f;
            if (SkillActiveTime > 1)
            {
                SkillActiveTime = 0;
                attackCount++;
                if (ZoneInEnemts.Count > 0)
                {

                    for (int i = 0; i < ZoneInEnemts.Count; i++)
                    {
                        ZoneInEnemts[i].GetAttack(GameManager.BulletColor.green, true,levelCount);
                    }
                }
            }

            // attackCount passes 3 on the fourth tick, roughly 1.4 scaled seconds after enabling.
            if (attackCount>3)
            {
                isActive = false;
            }
            if (SkillActiveTime > 3f)
            {
                isActive = false;
            }
            if (!Singleton<GameManager>.Instance.isPlay){

				isActive = false;
			}
        }

        gameObject.SetActive(false);


    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<EnemyColor>())
        {
            EnemyColor _e = other.GetComponent<EnemyColor>();
            // The Contains check keeps each enemy in the list once, so it takes one hit per tick.
            if (!ZoneInEnemts.Contains(_e)) {
                ZoneInEnemts.Add(_e);
            }
        }
    }
    void OnTriggerExit2D(Collider2D other) {
        if (other.GetComponent<EnemyColor>())
        {
            EnemyColor _e = other.GetComponent<EnemyColor>();
            if (ZoneInEnemts.Contains(_e))
            {
                ZoneInEnemts.Remove(_e);
            }
        }
    }
}
