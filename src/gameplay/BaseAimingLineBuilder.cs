/*
 * Builds an aiming-line trajectory by casting again and again from the current position along the
 * current direction, while subclasses supply the cast and choose which hit counts. Each cast uses
 * up part of a fixed travel budget. The line reflects off bouncing colliders, keeps going through
 * flammable and colour-portal objects and records them, and ends at anything else or when the
 * budget runs out. The trajectory object and hit buffer are reused, so each GetTrajectory call
 * overwrites the previous result. PerformCast and ChooseFirstAppropriateHit read CurrentPosition
 * and CurrentDirection as they stand for the current step.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public abstract class BaseAimingLineBuilder
    {
        protected const float AIMING_LINE_MAX_LENGTH = 18f;
        protected const float MAX_CAST_DISTANCE = 30f;
        protected const float IGNORE_CLOSE_HIT_DISTANCE = 0.001f;

        protected const int MAX_BOUNCE_COUNT = 2;
        protected const int MAX_CAST_COUNT = 20;

        protected Vector2 CurrentPosition { get; private set; }
        protected Vector2 CurrentDirection { get; private set; }
        protected FireObjectiveFlammableBehaviour CurrentFlammable { get; private set; }
        protected ColorPortalBehaviour CurrentColorPortal { get; private set; }
        protected abstract bool IsFireballAimingLine();

        private readonly RaycastHit2D[] _castHits = new RaycastHit2D[100];
        /// <summary>
        /// Capacity is the origin point plus one point per loop pass, and the loop never runs more
        /// than MAX_CAST_COUNT times.
        /// </summary>
        private readonly AimingLineTrajectory _trajectory = new AimingLineTrajectory(1 + MAX_CAST_COUNT);

        private float _distanceLeft;
        private bool _reachedEnd;

        public IAimingLineTrajectory GetTrajectory(Vector3 origin, float angle)
        {
            _trajectory.Clear();
            _trajectory.isFireball = IsFireballAimingLine();
            _trajectory.AddPoint(new AimingLineTrajectory.Point(origin, null, null));

            // The angle is in degrees, counted counterclockwise from up: 0 gives (0, 1) and 90
            // gives (-1, 0).
            CurrentDirection = new Vector3(-Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad));
            CurrentPosition = origin;
            CurrentFlammable = null;
            CurrentColorPortal = null;
            _distanceLeft = AIMING_LINE_MAX_LENGTH;
            _reachedEnd = false;
            var totalCastCount = 0;
            var totalBounceCount = 0;

            while (!_reachedEnd)
            {
                bool didBounce;
                CalculateNextPosition(out didBounce);

                _trajectory.AddPoint(new AimingLineTrajectory.Point(CurrentPosition, CurrentFlammable, CurrentColorPortal));
                totalCastCount++;
                if (didBounce) totalBounceCount++;

                // The third bounce point is still added, but the line never continues past it;
                // twenty casts also end the line.
                if (totalCastCount >= MAX_CAST_COUNT || totalBounceCount > MAX_BOUNCE_COUNT)
                    _reachedEnd = true;
            }

            return _trajectory;
        }

        private void CalculateNextPosition(out bool didBounce)
        {
            var hitsNumber = PerformCast(_castHits);

            didBounce = false;
            var hit = false;

            RaycastHit2D actualHit;
            if (ChooseFirstAppropriateHit(_castHits, hitsNumber, out actualHit))
            {
                // Fraction is relative to the full cast length, so 0.2 means 6 units, which leaves
                // 12 of the 18-unit budget.
                var travelDistance = actualHit.fraction * MAX_CAST_DISTANCE;

                // A hit beyond the remaining budget is treated like no hit, so the line stops in
                // open space at exactly the budget length.
                if (travelDistance <= _distanceLeft)
                {
                    hit = true;
                    _distanceLeft -= travelDistance;
                    // Centroid is the cast shape's centre at contact, so the next cast starts
                    // where the shape would stop.
                    CurrentPosition = actualHit.centroid;
                    // Cleared on every hit, so only the point that reaches a flammable carries it;
                    // the colour portal is not cleared here and stays on later points.
                    CurrentFlammable = null;

                    if (IsBouncingFromHit(actualHit))
                    {
                        // Reflection d - 2n(n·d): d = (1, 1) against normal (-1, 0) becomes (-1,
                        // 1).
                        CurrentDirection -= 2 * actualHit.normal * Vector2.Dot(actualHit.normal, CurrentDirection);
                        didBounce = true;
                    }
                    else if (IsPassingThroughFlammable(actualHit))
                    {
                        CurrentDirection = CurrentDirection;
                        CurrentFlammable = actualHit.collider.GetComponent<FireObjectiveFlammableBehaviour>();
                    }
                    else if (IsPassingThroughColorPortal(actualHit))
                    {
                        CurrentDirection = CurrentDirection;
                        CurrentColorPortal = actualHit.collider.GetComponent<ColorPortalBehaviour>();
                    }
                    else
                    {
                        _reachedEnd = true;
                    }
                }
            }

            if (!hit)
            {
                // Without a usable hit, the rest of the budget is walked in a straight line and
                // the trajectory ends.
                CurrentPosition += CurrentDirection.normalized * _distanceLeft;
                _reachedEnd = true;
            }
        }

        protected abstract int PerformCast(RaycastHit2D[] castHits);

        protected abstract bool ChooseFirstAppropriateHit(RaycastHit2D[] rayCastHits, int hitsNumber,
            out RaycastHit2D hit);

        /// <summary>
        /// Virtual so that a subclass can change which colliders reflect the line.
        /// </summary>
        protected virtual bool IsBouncingFromHit(RaycastHit2D hit)
        {
            return TagsHelper.IsBouncingAimingLine(hit.collider.gameObject);
        }

        private static bool IsPassingThroughFlammable(RaycastHit2D hit)
        {
            return hit.collider.gameObject.CompareTag(Tags.FLAMMABLE);
        }

        private static bool IsPassingThroughColorPortal(RaycastHit2D hit)
        {
            return hit.collider.gameObject.CompareTag(Tags.COLOR_PORTAL);
        }
    }
}
