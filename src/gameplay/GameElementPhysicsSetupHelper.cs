/*
 * Static presets that move a bubble, iron bubble or sticky bubble between physics states. Each
 * preset sets some of these together: layer, gravity scale, collision detection, speed keeping and
 * the pre-collision trigger. Each one leaves untouched whatever it does not set. For example, body
 * type is changed only by ConfigureForShot and ConfigureForDespawn.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public static class GameElementPhysicsSetupHelper
    {
        public static void ConfigureForShot(BubbleBehaviour bubble, int predictedBouncesCount)
        {
            bubble.SetLayer(Layers.PROJECTILES);
            bubble.rigidbody2DHere.bodyType = RigidbodyType2D.Dynamic;
            bubble.rigidbody2DHere.gravityScale = 0;
            // Continuous detection is used only when at least one bounce is predicted; zero or
            // negative counts use the cheaper Discrete mode. Zero gravity plus speed keeping makes
            // the shot travel in straight lines at constant speed.
            bubble.rigidbody2DHere.collisionDetectionMode = predictedBouncesCount <= 0
                ? CollisionDetectionMode2D.Discrete
                : CollisionDetectionMode2D.Continuous;
            bubble.collisionCollider.Refresh();
            bubble.SetMaintainSpeed(true);
            bubble.SetEnablePreCollision(true);
        }

        public static void ConfigureAsDiscrete(BubbleBehaviour bubble)
        {
            bubble.rigidbody2DHere.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
        }

        public static void ConfigureForGrid(BubbleBehaviour bubble, bool isLastShotBubble)
        {
            bubble.SetLayer(Layers.GRID);
            bubble.rigidbody2DHere.gravityScale = 1.0f;
            bubble.rigidbody2DHere.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
            // Velocity is cleared and speed keeping is turned off, so a bubble joining the grid
            // keeps no shot momentum. Only the last shot bubble keeps its pre-collision trigger.
            bubble.rigidbody2DHere.velocity = Vector2.zero;
            bubble.collisionCollider.Refresh();
            bubble.SetMaintainSpeed(false);
            bubble.SetEnablePreCollision(isLastShotBubble);
        }

        public static void ConfigureForDrop(BubbleBehaviour bubble)
        {
            bubble.SetLayer(Layers.BUBBLES_FALLING);
            // Requires the grid node's data to be set. Anti-gravity bubbles fall far slower (0.08
            // versus 1.5) and are flagged as dropped.
            if (bubble.gridNodeBehaviour.data.antiGravityData != null)
            {
                bubble.rigidbody2DHere.gravityScale = 0.08f;
                bubble.gridNodeBehaviour.data.antiGravityData.isDropped = true;
            }
            else
            {
                bubble.rigidbody2DHere.gravityScale = 1.5f;   
            }
            bubble.collisionCollider.Refresh();
            bubble.SetMaintainSpeed(false);
            bubble.SetEnablePreCollision(false);
        }

        public static void ConfigureAsFallThrough(BubbleBehaviour bubble)
        {
            // Like a normal drop without the anti-gravity case, but on the background falling
            // layer.
            bubble.SetLayer(Layers.BACKGROUND_FALLING);
            bubble.rigidbody2DHere.gravityScale = 1.5f;
            bubble.collisionCollider.Refresh();
            bubble.SetMaintainSpeed(false);
            bubble.SetEnablePreCollision(false);
        }

        public static void ConfigureForDespawn(BubbleBehaviour bubble)
        {
            bubble.rigidbody2DHere.bodyType = RigidbodyType2D.Dynamic;
        }

        public static void ConfigureForGrid(IronBubbleBehaviour ironBubble)
        {
            ironBubble.rigidBody2D.gravityScale = 1.3f;
        }

        public static void ConfigureForDrop(IronBubbleBehaviour ironBubble)
        {
            ironBubble.rigidBody2D.gravityScale = 2f;
        }

        public static void ConfigureForFallDown(IronBubbleBehaviour ironBubble)
        {
            ironBubble.SetLayer(Layers.BACKGROUND_FALLING);
            ironBubble.circleCollider.Refresh();
            // Iron bubbles falling down also stop responding to magnet influence.
            ironBubble.ironMagnetInfluencedBehaviour.Disable();
        }

        public static void ConfigureForGrid(StickyBubbleBehaviour stickyBubble)
        {
            stickyBubble.SetLayer(Layers.GRID);
            stickyBubble.rigidBody2D.gravityScale = 1f;
        }

        public static void ConfigureForDrop(StickyBubbleBehaviour stickyBubble)
        {
            stickyBubble.SetLayer(Layers.BUBBLES_FALLING);
            stickyBubble.rigidBody2D.gravityScale = 1.5f;
        }

        public static void ConfigureForFallDown(StickyBubbleBehaviour stickyBubble)
        {
            stickyBubble.SetLayer(Layers.BACKGROUND_FALLING);
            stickyBubble.circleCollider.Refresh();
        }
    }
}
