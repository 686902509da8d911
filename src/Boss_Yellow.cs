/*
 * Spins its transform around z at 30 degrees per GameSpeed-scaled second, wrapping the angle to 0
 * past 360.
 */
using UnityEngine;

public class Boss_Yellow : MonoBehaviour {
    float rotRange = 0;
    public float RotationSpee = 0;
    void Update() {
        rotRange += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed * 30f;
        if (rotRange > 360) {
            rotRange = 0;
        }
        Quaternion rot = Quaternion.Euler(0, 0, rotRange);
        transform.localRotation = rot;
    }

}
