/*
 * Shakes a transform around its resting local position. ShakeCamera sets the strength and enables
 * the component, Update jitters the transform each frame while a timer counts down, then restores
 * the position and disables the component.
 */
using UnityEngine;

public class ShakeEvent : MonoBehaviour {
	
	
	public Transform camTransform;
	
	// Amplitude of the shake. A larger value shakes the camera harder.
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;
	
	Vector3 originalPos;

	public float shake;

	void Awake()
	{
		if (camTransform == null)
		{
			camTransform = GetComponent(typeof(Transform)) as Transform;
		}
	}

	void OnEnable()
	{
		// Captured each time the component becomes enabled, so a ShakeCamera call during a running
		// shake keeps the earlier rest position.
		originalPos = camTransform.localPosition;
	}

	void Update()
	{
    if (shake > 0)
    {
		camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

        // For example, shake 0.5 with decreaseFactor 1 lasts about 0.5s.
        shake -= Time.deltaTime * decreaseFactor;
    }
    else
    {
        shake = 0f;
        camTransform.localPosition = originalPos;
		this.enabled = false;
    }
	}

	public void ShakeCamera(float _shake, float _shakeAmount, float _decreaseFactor)
	{
		shake = _shake;
		shakeAmount = _shakeAmount;
		decreaseFactor = _decreaseFactor;
		this.enabled = true;
	}
}
