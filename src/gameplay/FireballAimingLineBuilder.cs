/*
 * Aiming-line builder for the fireball shot, supplying fireball-specific rules to
 * BaseAimingLineBuilder. Each cast sweeps a circle of radius 0.5 up to 30 units from the current
 * position along the current direction, limited to the default, grid, bouncer and screen-top
 * layers. ChooseFirstAppropriateHit picks which hit counts, and IsBouncingFromHit reports from the
 * hit object's tags whether the line bounces there.
 */
namespace fenlevio.gameplay
{
    using UnityEngine;

    public class FireballAimingLineBuilder : BaseAimingLineBuilder
    {
        const float FIREBALL_RADIUS = 0.5f;
        const float FIREBALL_CAST_DISTANCE = 30f;

        private readonly ContactFilter2D _castFilter2D;

        public FireballAimingLineBuilder()
        {
            _castFilter2D = ContactFilter2DHelper.GetContactFilter(true,
                                                                   new string[]
                                                                   {
                                                                       Layers.DEFAULT,
                                                                       Layers.GRID,
                                                                       Layers.BOUNCERS,
                                                                       Layers.SCREEN_TOP
                                                                   },
                                                                   true);
        }

        protected override bool IsFireballAimingLine() { return true; }

        protected override int PerformCast(RaycastHit2D[] castHits)
        {
            // Returns how many hits were written into castHits, which cannot exceed that array's
            // length.
            return Physics2D.CircleCast(CurrentPosition,
                                        FIREBALL_RADIUS,
                                        CurrentDirection,
                                        _castFilter2D,
                                        castHits,
                                        FIREBALL_CAST_DISTANCE);
        }

        protected override bool ChooseFirstAppropriateHit(RaycastHit2D[] rayCastHits, int hitsNumber, out RaycastHit2D hit)
        {
            hit = new RaycastHit2D();
            bool isHitFound = false;
            if (hitsNumber > 0)
            {
                // Hits are examined in the order they sit in the array, and the first that passes
                // all three tests wins.
                for (int hitIndex = 0; hitIndex < hitsNumber; hitIndex++)
                {
                    var newHit = rayCastHits[hitIndex];
                    var hitGameObject = newHit.collider.gameObject;

                    bool isGridNodeHit = hitGameObject.GetComponent<GridNodeBehaviour>() != null;
                    bool isIgnored = TagsHelper.IsIgnoredByFireballAimingLine(hitGameObject);
                    // Grid nodes and objects tagged to be ignored are passed through, as are hits
                    // no farther than IGNORE_CLOSE_HIT_DISTANCE.
                    if (!isGridNodeHit && !isIgnored && newHit.distance > IGNORE_CLOSE_HIT_DISTANCE)
                    {
                        hit = newHit;
                        isHitFound = true;
                        break;
                    }
                }
            }

            // With zero hits or none qualifying, false is returned and hit stays a default
            // RaycastHit2D.
            return isHitFound;
        }

        protected override bool IsBouncingFromHit(RaycastHit2D hit)
        {
            return TagsHelper.IsBouncingFireballAimingLine(hit.collider.gameObject);
        }
    }
}
