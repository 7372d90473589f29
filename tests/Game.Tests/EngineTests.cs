/*
 * Each test builds GameObjects, steps the engine with PlayerLoop.Frame, RunFrames or RunUntil, and
 * checks what Awake, Start, Update and coroutines did. Every test begins with PlayerLoop.Reset.
 * Finished turns a running coroutine into a condition that RunUntil can poll, and the in-game
 * wheel tests use it too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using fenlevio.city;
using fenlevio.foundation;
using fenlevio.gameplay;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class EngineTests
    {
        /// <summary>A condition that holds once the routine has finished, seen by a coroutine yielding on it.</summary>
        internal static Func<bool> Finished(MonoBehaviour host, Coroutine routine)
        {
            // The condition captures done, which Wait sets only after routine has ended. The host
            // has to stay active, because deactivating an object stops its coroutines.
            bool done = false;
            host.StartCoroutine(Wait());
            return () => done;
            IEnumerator Wait() { yield return routine; done = true; }
        }

        /// <summary>
        /// The arrows, switcher and portal each check one part of the loop: deferred Awake,
        /// per-frame Update, and a coroutine that runs over several frames.
        /// </summary>
        [Fact]
        public void GameBehavioursRunAwakeStartUpdateAndCoroutinesOnThePlayerLoop()
        {
            PlayerLoop.Reset();
            // Awake hides the arrows; the coroutine shows them, slides them with Time.time each frame and hides them when stopped.
            var holder = new GameObject("arrows");
            // The holder is kept inactive so that Awake waits until rightArrows is filled.
            // SetActive(true) then runs Awake, which hides the arrow.
            holder.SetActive(false);
            var arrows = holder.AddComponent<BombRushButtonArrowsBehaviour>();
            var arrow = new GameObject("arrow").AddComponent<SpriteRenderer>();
            arrows.rightArrows = new List<SpriteRenderer> { arrow };
            holder.SetActive(true);
            Assert.False(arrow.gameObject.activeSelf);
            arrows.StartAnimation();
            Assert.True(arrow.gameObject.activeSelf);
            PlayerLoop.RunFrames(100);
            // The expected x is recomputed from Time.time. For example, at Time.time 2.25 the
            // phase is 0.75/1.5 = 0.5, and 2.8 - 0.5*1.8 gives 1.9.
            Assert.Equal(2.8f - Time.time % 1.5f / 1.5f * 1.8f, arrow.transform.localPosition.x, 3);
            arrows.StopAnimation();
            // The arrow is hidden only after the loop has run one more frame.
            PlayerLoop.Frame();
            Assert.False(arrow.gameObject.activeSelf);

            // Update steps one sprite a frame and wraps.
            var switcher = new GameObject("switcher").AddComponent<SpriteSwitcherPerFrame>();
            switcher.sprites = new[] { Sprite.Create(null, default, default), Sprite.Create(null, default, default), Sprite.Create(null, default, default) };
            // Four frames through three sprites come back to the first sprite, and a fifth frame
            // moves to the second.
            PlayerLoop.RunFrames(4);
            Assert.Same(switcher.sprites[0], switcher.spriteRenderer.sprite);
            PlayerLoop.Frame();
            Assert.Same(switcher.sprites[1], switcher.spriteRenderer.sprite);

            // Start caches the ring's shared material; the fade coroutine writes its opacity along the curve until the duration is up.
            var portal = new GameObject("portal").AddComponent<PortalRecolorizer>();
            // Start has to run before TurnOff, because the fade writes to the material that Start
            // cached.
            PlayerLoop.Frame();
            var fading = Finished(portal, portal.TurnOff());
            PlayerLoop.RunFrames(30);
            Assert.Equal(0.5f, portal.ring.sharedMaterial.GetFloat("_Opacity"), 1);
            Assert.False(fading());
            // Halfway through, the fade has not finished, and RunUntil reports whether it ends
            // within 40 more frames.
            Assert.True(PlayerLoop.RunUntil(fading, 40));
        }

        [Fact]
        public void CoroutinesGoOnWhileTheBehaviourIsDisabledAndStopWhenItsObjectIsDeactivated()
        {
            PlayerLoop.Reset();
            var portal = new GameObject("portal").AddComponent<PortalRecolorizer>();
            PlayerLoop.Frame();
            portal.TurnOff();
            // Disabling only the behaviour leaves its coroutine running, so the opacity keeps
            // falling.
            portal.enabled = false;
            PlayerLoop.RunFrames(15);
            var opacity = portal.ring.sharedMaterial.GetFloat("_Opacity");
            Assert.Equal(0.75f, opacity, 1);
            // Deactivating the object stops the fade, so the opacity afterwards must match
            // exactly.
            portal.gameObject.SetActive(false);
            PlayerLoop.RunFrames(15);
            Assert.Equal(opacity, portal.ring.sharedMaterial.GetFloat("_Opacity"));
        }

        [Fact]
        public void PoolInstantiatesClonesWhoseReferencesPointIntoTheCloneAndReusesDespawnedOnes()
        {
            PlayerLoop.Reset();
            var prefab = new GameObject("arrows").AddComponent<BombRushButtonArrowsBehaviour>();
            var arrow = new GameObject("arrow").AddComponent<SpriteRenderer>();
            // The arrow is parented under the prefab so that each clone copies it and the clone's
            // list points at its own copy.
            arrow.transform.SetParent(prefab.transform);
            prefab.rightArrows.Add(arrow);
            var pool = new GameObject("pool").AddComponent<BehaviourPool<BombRushButtonArrowsBehaviour>>();
            pool.prefab = prefab;
            pool.preloadNumberOfInstances = 1;
            // This frame runs the pool's Start, which makes the one preloaded clone.
            PlayerLoop.Frame();

            // The preloaded clone, made in Start, comes out first; its list names its own arrow, which its own Awake hid.
            var first = pool.Spawn();
            Assert.Same(pool.transform, first.transform.parent);
            Assert.Same(first.transform.GetChild(0).gameObject, first.rightArrows[0].gameObject);
            Assert.False(first.rightArrows[0].gameObject.activeSelf);
            // The prefab's own Awake ran when it was added, before its list held the arrow, so the
            // prefab's arrow stays visible.
            Assert.True(arrow.gameObject.activeSelf);
            // The pool holds no idle clone at this point, so the second Spawn returns a new
            // instance.
            Assert.NotSame(first, pool.Spawn());
            pool.Despawn(first);
            Assert.False(first.gameObject.activeSelf);
            Assert.Same(first, pool.Spawn());
        }

        [Fact]
        public void AnExceptionInUpdateIsLoggedAndTheFrameGoesOn()
        {
            PlayerLoop.Reset();
            var errors = new List<string>();
            // Only messages of type Exception are collected.
            Application.LogCallback log = (message, trace, type) => { if (type == LogType.Exception) errors.Add(message); };
            Application.logMessageReceived += log;
            try
            {
                // An empty sprite list throws in Update; the switcher after it still steps.
                new GameObject("broken").AddComponent<SpriteSwitcherPerFrame>().sprites = new Sprite[0];
                var switcher = new GameObject("switcher").AddComponent<SpriteSwitcherPerFrame>();
                switcher.sprites = new[] { Sprite.Create(null, default, default), Sprite.Create(null, default, default) };
                PlayerLoop.RunFrames(2);
                Assert.Same(switcher.sprites[1], switcher.spriteRenderer.sprite);
                Assert.Equal(2, errors.Count);
                Assert.Contains("IndexOutOfRange", errors[0]);
            }
            finally
            {
                // The handler is removed even when an assert fails.
                Application.logMessageReceived -= log;
            }
        }
    }
}
