/*
 * Sends per-vertex data to a four-vertex effect mesh through UV channel 1: a delayed start time, a
 * speed factor and rotated corner coordinates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class ColorSequencerTransitionEffectBehaviour : MonoBehaviour
	{
		const float TWO_PI = Mathf.PI * 2f;

		public MeshFilter geometry;
		public MeshRenderer appearance;

		public void RunTransition(float delay)
		{
			List<Vector4> uvs = new List<Vector4>(4);

			Vector4 commonUV;

			//start timestamp
			commonUV.z = Time.timeSinceLevelLoad + delay;
			//inverse speed
			commonUV.w = 3.3333333f;

			// Pick a random rotation for the particles' movement directions
			float randRotation = Random.value * TWO_PI;

			//apply rotation
			float sinAux = Mathf.Sin(randRotation) * 0.5f;
			// With half-scaled sine and cosine, the four x/y pairs are the unit square's corners
			// rotated about (0.5, 0.5). At angle 0 they are (0,0), (1,1), (0,1) and (1,0); z and w
			// are shared by all four.
			float cosAux = Mathf.Cos(randRotation) * 0.5f;

			//assemble the rotated directions
			commonUV.x = -cosAux + sinAux + 0.5f;
			commonUV.y = -sinAux - cosAux + 0.5f;
			uvs.Add(commonUV);
			commonUV.x = cosAux - sinAux + 0.5f;
			commonUV.y = sinAux + cosAux + 0.5f;
			uvs.Add(commonUV);
			commonUV.x = -cosAux - sinAux + 0.5f;
			commonUV.y = -sinAux + cosAux + 0.5f;
			uvs.Add(commonUV);
			commonUV.x = cosAux + sinAux + 0.5f;
			commonUV.y = sinAux - cosAux + 0.5f;
			uvs.Add(commonUV);

			// Unity needs one UV per vertex, so the mesh must have exactly four vertices.
			geometry.mesh.SetUVs(1, uvs);
		}
	}
}
