/*
 * Runs small physics scenes frame by frame through PlayerLoop. In the first, a shot bounces off a
 * wall, MaintainSpeedBehaviour restores its speed, and it enters a trigger reported by
 * ColliderEventsReporter. In the second, a weak swing on the hinge of
 * GoldenHelicopterMotionBehaviour is driven up to a capped joint speed.
 */
using fenlevio.gameplay;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class PhysicsTests
    {
        [Fact]
        public void ShotBouncesOffTheWallAtItsLaunchSpeedAndReachesTheSensor()
        {
            PlayerLoop.Reset();
            var wall = new GameObject("wall").AddComponent<BoxCollider2D>();
            // The wall's inner face is at x 2.5, so the shot of radius 0.5 hits it when its centre
            // reaches x 2.
            wall.transform.position = new Vector3(3, 0);
            wall.size = new Vector2(1, 20);
            var sensor = new GameObject("sensor").AddComponent<BoxCollider2D>();
            sensor.transform.position = new Vector3(0, 6);
            sensor.size = new Vector2(20, 1);
            sensor.isTrigger = true;
            var reporter = sensor.gameObject.AddComponent<ColliderEventsReporter>();
            Collider2D reached = null;
            reporter.triggerEnterSignal.AddListener(c => reached = c);

            var shot = new GameObject("shot");
            var body = shot.AddComponent<Rigidbody2D>();
            body.gravityScale = 0;
            var circle = shot.AddComponent<CircleCollider2D>();
            circle.radius = 0.5f;
            // Zero friction leaves the y speed untouched by the bounce.
            circle.sharedMaterial = new PhysicsMaterial2D { friction = 0, bounciness = 0.5f };
            shot.AddComponent<MaintainSpeedBehaviour>().rigidBody = body;
            body.velocity = new Vector2(4, 4);

            // The wall halves the shot's x speed on the bounce; the shot's own behaviour brings it back to its launch speed.
            Assert.True(PlayerLoop.RunUntil(() => body.velocity.x < 0, 60));
            PlayerLoop.Frame();
            // After the bounce, (-2, 4) has a length of about 4.47; rescaled to the launch length
            // of about 5.66, y becomes about 5.06, which is why it is above 4.
            Assert.Equal(new Vector2(4, 4).magnitude, body.velocity.magnitude, 2);
            Assert.True(body.velocity.y > 4);
            Assert.True(PlayerLoop.RunUntil(() => reached != null, 120));
            Assert.Same(circle, reached);
        }
        [Fact]
        public void WeakSwingOnTheHingeIsPushedUpToTheSpeedLimitAndNoFurther()
        {
            PlayerLoop.Reset();
            var helicopter = new GameObject("helicopter");
            helicopter.transform.position = new Vector3(0, -1);
            var motion = helicopter.AddComponent<GoldenHelicopterMotionBehaviour>();
            helicopter.AddComponent<CircleCollider2D>().radius = 0.2f;
            motion.rigidbodyHere.mass = 0.01f;
            // An anchor of (0, 1) on a body at (0, -1) puts the hinge at the origin, one unit
            // above the body.
            motion.hingeJointHere.anchor = new Vector2(0, 1);
            // About 20 degrees a second around the hinge above it.
            motion.rigidbodyHere.velocity = new Vector2(0.35f, 0);

            PlayerLoop.RunFrames(240);
            float peak = 0;
            for (int i = 0; i < 120; i++)
            {
                PlayerLoop.Frame();
                peak = Mathf.Max(peak, Mathf.Abs(motion.hingeJointHere.jointSpeed));
            }
            // The peak joint speed must fall between 50 and 60: raised well above the weak start,
            // yet held under the limit.
            Assert.InRange(peak, 50f, 60f);
        }
    }
}
