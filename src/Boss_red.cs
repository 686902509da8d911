/*
 * Red burst effect: one frame after enabling, it places a random number of pooled red zones and
 * sizes them from the red level. It then sends one pooled EnemySoul toward each zone's world
 * position and deactivates itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Boss_red : MonoBehaviour {

    void OnEnable() {
        StartCoroutine(RedFire());
    }
    private IEnumerator RedFire() {
        yield return null;
        List<Vector3> FirePos = new List<Vector3>();
        List<Vector3> Explosion = new List<Vector3>();
        // The bound is drawn again (10 to 29) on every pass, so the loop stops at the first fresh
        // draw not above i, giving at least 10 points.
        for (int i = 0; i < Random.Range(10,30);i++) {
            // The int overload yields whole offsets from -300 to 299.
            float _randomX = Random.Range(-300,300);
            float _randomY =  Random.Range(-300, 300);
            Vector3 fPosition = new Vector3(_randomX, _randomY);
            FirePos.Add(fPosition);
        }

        for (int j = 0; j < FirePos.Count;j++) {
            GameObject _red = Singleton<GameManager>.Instance.pool_bundle.Get_RedZone();
            _red.transform.localPosition = FirePos[j];
            _red.transform.localScale = new Vector3(1,1,1);
            float minSize = 20;
            float _level = Singleton<GameManager>.Instance.PM.Get_Level(GameManager.BulletColor.red);
            minSize += _level;
            // The cast applies before the multiply, so level 5 gives 25 * 3 = 75 pixels a side.
            int size = (int)minSize*3;
            UISprite _sprite = _red.GetComponent<UISprite>();
            _sprite.width = size;
            _sprite.height = size;
            Explosion.Add(_red.transform.position);
        }

        for (int x = 0; x < Explosion.Count; x++) {
            GameObject _red = Singleton<GameManager>.Instance.pool_bundle.GetEnemySoul();
            EnemySoul _redFire = _red.GetComponent<EnemySoul>();
            _redFire.TargetPos = Explosion[x];
            _red.transform.localScale = new Vector3(1, 1, 1);
            _red.SetActive(true);
            _redFire.MoveToTarget();
        }

        gameObject.SetActive(false);
    }


}
