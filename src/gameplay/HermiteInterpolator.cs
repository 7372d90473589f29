using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// A smooth curve through control points given at increasing times (usually 0..1): cubic
	/// Hermite segments with Catmull-Rom tangents. The step is the time resolution used to
	/// measure the curve's length.
	/// </summary>
	public class HermiteInterpolator
	{
		private readonly Vector2[] _points;
		private readonly float[] _times;
		private readonly Vector2[] _tangents;
		private readonly float _step;

		public HermiteInterpolator(Vector2[] points, float[] times, float step)
		{
			_points = points;
			_times = times;
			_step = step > 0f ? step : 0.02f;
			_tangents = new Vector2[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				int previous = Mathf.Max(i - 1, 0);
				int next = Mathf.Min(i + 1, points.Length - 1);
				float dt = times[next] - times[previous];
				_tangents[i] = dt > 0f ? (points[next] - points[previous]) / dt : Vector2.zero;
			}
		}

		/// <summary>
		/// The curve's point at time t; times outside the control times give the end points.
		/// </summary>
		public Vector2 PointAt(float t)
		{
			int last = _points.Length - 1;
			if (last <= 0 || t <= _times[0])
			{
				return _points[0];
			}

			if (t >= _times[last])
			{
				return _points[last];
			}

			int i = 0;
			while (i < last - 1 && t > _times[i + 1])
			{
				i++;
			}

			float dt = _times[i + 1] - _times[i];
			if (dt <= 0f)
			{
				return _points[i + 1];
			}

			float s = (t - _times[i]) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2 * s3 - 3 * s2 + 1;
			float h10 = s3 - 2 * s2 + s;
			float h01 = -2 * s3 + 3 * s2;
			float h11 = s3 - s2;
			return h00 * _points[i] + h10 * dt * _tangents[i] + h01 * _points[i + 1] + h11 * dt * _tangents[i + 1];
		}

		/// <summary>
		/// Points along the curve one segmentLength apart, measured along the curve, from the
		/// first control point; the last control point always ends the list.
		/// </summary>
		public List<Vector2> Interpolate(float segmentLength)
		{
			var result = new List<Vector2>();
			float start = _times[0];
			float end = _times[_times.Length - 1];
			Vector2 previous = PointAt(start);
			result.Add(previous);

			float travelled = 0f;
			float nextMark = segmentLength;
			for (float t = start + _step; t < end; t += _step)
			{
				Vector2 current = PointAt(t);
				float length = Vector2.Distance(previous, current);
				while (segmentLength > 0f && travelled + length >= nextMark)
				{
					float f = length > 0f ? (nextMark - travelled) / length : 0f;
					result.Add(Vector2.Lerp(previous, current, f));
					nextMark += segmentLength;
				}

				travelled += length;
				previous = current;
			}

			Vector2 endPoint = PointAt(end);
			// A mark that fell (almost) on the end is replaced by the end itself.
			if (result.Count > 1 && Vector2.Distance(result[result.Count - 1], endPoint) < segmentLength * 0.25f)
			{
				result.RemoveAt(result.Count - 1);
			}

			result.Add(endPoint);
			return result;
		}
	}
}
