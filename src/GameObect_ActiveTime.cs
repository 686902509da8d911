/*
 * Deactivates its GameObject Time seconds after each enable.
 */
using UnityEngine;

public class GameObect_ActiveTime : MonoBehaviour
{
    public float Time;

    void OnEnable()
    {
        Invoke("m_ObjectFalse",Time);
    }

    void m_ObjectFalse()
    {
        gameObject.SetActive(false);
    }
}
