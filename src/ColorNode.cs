/*
 * Base component for the colour pieces. It holds a parent node link, a bullet colour, damage, hit
 * points and a boss flag, and has an empty Fire that subclasses can override.
 */
using UnityEngine;

public class ColorNode : MonoBehaviour
{	
	public ColorNode _parentColorNode;

    public GameManager.BulletColor myColor;

    private int _damage;
    public int damage
    {
        get { return _damage; }
        set { _damage = value; }
    }

    private int _hp;
    public int hp
    {
        get { return _hp; }
        set { _hp = value; }
    }
    public bool isBoss = false;

    public virtual void Fire()
    {

    }    
}
