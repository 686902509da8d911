/*
 * Acts as a carrier. While play continues it adds an EnemyColor child every coolTime unscaled
 * seconds until it has five, then stops spawning. After that it moves each frame toward the
 * nearest player at speed unless isFight is set. Start begins this loop through GameStart, and
 * each GameStart call starts another loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyShip : MonoBehaviour
{
	public float CreateTime;
	public float coolTime;
	public float speed;

	public bool isCreate;
	public bool isFight;

	public List<EnemyColor> _myChilds = new List<EnemyColor>();

	public Transform Target;
	public GameManager.BulletColor myColor;

	void Start()
	{
		GameStart();
	}

	public void GameStart()
	{
		StartCoroutine(E_Create());
	}

	IEnumerator E_Create()
	{
		while (Singleton<GameManager>.Instance.isPlay.Equals(true))
		{
			yield return null;
			if (!isCreate)
			{
				if (_myChilds.Count < 5)
				{
					CreateTime += Time.deltaTime * 1f;
					float ratio = CreateTime / coolTime;
					if (ratio >= 1f)
					{
						CreateChildColor();
						CreateTime = 0f;
					}
				}
				else
				{
					isCreate = true;
				}
			}
			else
			{
				if (isFight)
				{
				}
				else
				{
					if (Target == null)
					{
						Target = Singleton<GameManager>.Instance.PM.ClosePlayer(transform);
					}
					else
					{
						Vector3 dir = Target.transform.position - transform.position;
						dir.Normalize();
						transform.Translate(dir * Time.deltaTime * speed);
					}
				}
			}
		}
	}

	public void CreateChildColor()
	{
		// Children are new instances of GameManager's EnemyColor prefab. Each is parented to the
		// ship at a random local offset of -40..39 on each axis and tinted with myColor.
		GameObject go = GameObject.Instantiate(Singleton<GameManager>.Instance.EnemyColor);
		EnemyColor mNew = go.GetComponent<EnemyColor>();

		int RandomPosX = UnityEngine.Random.Range(-40, 40);
		int RandomPosY = UnityEngine.Random.Range(-40, 40);
		Vector3 StartPos = new Vector3(RandomPosX, RandomPosY, 0f);

		go.transform.parent = transform;
		go.transform.localPosition = StartPos;
		go.transform.localScale = new Vector3(1f, 1f, 1f);
		go.SetActive(true);

		mNew.SetColor(myColor);
		_myChilds.Add(mNew);
	}

	public EnemyColor shotDistance()
	{
		return null;
	}
}
