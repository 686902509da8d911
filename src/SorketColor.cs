/*
 * Tags its GameObject with one BulletColor for other code to read.
 */
using UnityEngine;

public class SorketColor : MonoBehaviour {
	public GameManager.BulletColor myColor;
}
