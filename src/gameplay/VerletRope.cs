/*
 * Each LateUpdate first moves the inner points by Verlet integration under 2D gravity, then runs
 * constraintIterations passes that re-pin both ends and pull each pair of neighbouring points
 * toward an equal share of length, and finally copies the points into the line renderer.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// A hanging rope drawn between this object's anchor (transform plus targetOffset) and the
	/// origin body, simulated with Verlet integration under gravity and kept to its length.
	/// </summary>
	public class VerletRope : MonoBehaviour
	{
		public Rigidbody2D origin;
		public Vector2 targetOffset;
		public float length = 1f;
		public int pointCount = 8;
		public int constraintIterations = 8;
		public LineRenderer lineRenderer;

		private Vector2[] _points;
		private Vector2[] _previousPoints;

		private void OnEnable()
		{
			// Clearing the points makes the next LateUpdate lay the rope out again as a straight
			// line, so a re-enabled rope does not resume its old shape.
			_points = null;
		}

		private void LateUpdate()
		{
			if (origin == null || pointCount < 2)
			{
				return;
			}

			Vector2 start = origin.transform.position;
			Vector2 end = (Vector2) transform.position + targetOffset;
			if (_points == null)
			{
				_points = new Vector2[pointCount];
				_previousPoints = new Vector2[pointCount];
				for (int i = 0; i < pointCount; i++)
				{
					// Evenly spaced from start to end: with 8 points, point 3 sits 3/7 of the way
					// along.
					_points[i] = Vector2.Lerp(start, end, (float) i / (pointCount - 1));
					_previousPoints[i] = _points[i];
				}
			}

			float dt = Time.deltaTime;
			Vector2 gravity = Physics2D.gravity * dt * dt;
			for (int i = 1; i < pointCount - 1; i++)
			{
				Vector2 current = _points[i];
				// Velocity is implied by the previous position, and gravity is scaled by dt
				// squared to become a displacement for this frame.
				_points[i] += current - _previousPoints[i] + gravity;
				_previousPoints[i] = current;
			}

			float segmentLength = length / (pointCount - 1);
			for (int iteration = 0; iteration < constraintIterations; iteration++)
			{
				_points[0] = start;
				_points[pointCount - 1] = end;
				for (int i = 0; i < pointCount - 1; i++)
				{
					Vector2 delta = _points[i + 1] - _points[i];
					float distance = delta.magnitude;
					if (distance <= 0f)
					{
						continue;
					}

					// Each side of a segment takes half the length error, so a stretched segment
					// shrinks from both ends; the pinned end points are never moved.
					Vector2 correction = delta * ((distance - segmentLength) / distance) * 0.5f;
					if (i > 0)
					{
						_points[i] += correction;
					}

					if (i + 1 < pointCount - 1)
					{
						_points[i + 1] -= correction;
					}
				}
			}

			if (lineRenderer != null)
			{
				var positions = new Vector3[pointCount];
				for (int i = 0; i < pointCount; i++)
				{
					positions[i] = _points[i];
				}

				lineRenderer.positionCount = pointCount;
				lineRenderer.SetPositions(positions);
			}
		}
	}
}
