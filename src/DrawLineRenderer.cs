/*
 * Animates a LineRenderer so that its end point grows from origin toward destination.
 */
using System;
using UnityEngine;

public class DrawLineRenderer : MonoBehaviour
{

	private LineRenderer lineRenderer;
	private float counter;
	private float dist;

	public Transform origin;
	public Transform destination;
	public float lineDrawSpeed = 6f;

	void Start()
	{
		lineRenderer = GetComponent<LineRenderer>();

		lineRenderer.SetPosition(0, origin.position);
		dist = Vector3.Distance(origin.position, destination.position);
	}

	void Update()
	{
		if (counter < dist)
		{
			// Each frame the counter grows by 0.1/lineDrawSpeed, and Lerp clamps it at 1. With
			// speed 6 and a distance of at least 1, the line reaches full length after 60 frames.
			counter += .1f / lineDrawSpeed;

			float x = Mathf.Lerp(0, dist, counter);

			Vector3 pointA = origin.position;
			Vector3 pointB = destination.position;

			Vector3 pointAlongLine = x * Vector3.Normalize(pointB - pointA) + pointA;

			lineRenderer.SetPosition(1, pointAlongLine);
		}
	}
}
