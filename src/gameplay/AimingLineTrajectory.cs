/*
 * Holds the ordered trajectory points, each a position with an optional flammable and color portal
 * met there, plus a fireball flag. Consecutive points form the segments the aiming line draws, and
 * Clear followed by AddPoint lets one instance be reused.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay {
	public class AimingLineTrajectory : IAimingLineTrajectory {
		public struct Point {
			public Vector3 position;
			public FireObjectiveFlammableBehaviour flammable;
			public ColorPortalBehaviour colorPortal;

			public Point(Vector3 position, FireObjectiveFlammableBehaviour flammable = null, ColorPortalBehaviour colorPortal = null) {
				this.position = position;
				this.flammable = flammable;
				this.colorPortal = colorPortal;
			}
		}

		private readonly List<Point> _points;
		public bool isFireball;

		/// <summary>
		/// maxPoints only sets the list's initial capacity; more points can still be added.
		/// </summary>
		public AimingLineTrajectory(int maxPoints) {
			_points = new List<Point>(maxPoints);
		}

		public void Clear() {
			_points.Clear();
		}

        public bool IsFireball() {
            return isFireball;
        }

        public void AddPoint(Point point) {
			_points.Add(point);
		}

		public Point GetPoint(int index) {
			return _points[index];
		}

		public int CountPoints() {
			return _points.Count;
		}
	}
}
