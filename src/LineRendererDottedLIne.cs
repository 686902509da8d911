/*
 * Each frame, copies positions into the LineRenderer and tiles its texture by the distance between
 * the first two points.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineRendererDottedLIne : MonoBehaviour
{

	private LineRenderer lR;
	public List<Vector2> positions;

	Renderer rend;

	void Start()
	{

		lR = GetComponent<LineRenderer>();
		rend = GetComponent<Renderer>();
	}

	void Update()
	{

		for(int i = 0; i < positions.Count; i++)
		{
			lR.SetPosition(i, positions[i]);
		}

		// The distance is truncated to an int, so a 3.7-unit span tiles 3 times; at least two
		// positions are needed.
		rend.material.mainTextureScale = new Vector2((int)Vector2.Distance(positions[0], positions[1]), 1);
	}
}
