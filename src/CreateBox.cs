/*
 * Returns BackGround to the world origin whenever this component is enabled.
 */
using UnityEngine;

//OnEnable Reset()
public class CreateBox : MonoBehaviour
{
    public GameObject BackGround;

    void OnEnable()
    {
        BackGround.transform.position = Vector3.zero;
    }
}
