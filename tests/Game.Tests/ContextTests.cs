/*
 * Builds small controller contexts by hand to check the context machinery. A private controller
 * lowers a shard count on each signal dispatch. The wait-for-shards command is resolved from
 * whichever context is given and polled through the context's coroutine runner. The tests cover
 * injection into controllers and commands, a child context shadowing its parent, teardown when the
 * view is destroyed or the scene changes, and the command's timeout. Each test resets the shared
 * player loop first.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Signals;
using fenlevio;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shared collection keeps these tests from running in parallel with the other engine
    /// tests, since they all drive one global player loop.
    /// </summary>
    [Collection("engine")]
    public class ContextTests
    {
        /// <summary>Collects a shard on each dispatch of the bound signal.</summary>
        class ShardsController : BaseCommandController
        {
            [Inject] ShardsModel _shards;
            [Inject] Signal _shardCollected;
            /// <summary>
            /// The listener is added after injection and removed on teardown; the first test
            /// depends on that removal to keep the count at 5 after the view is destroyed.
            /// </summary>
            protected override void OnPostConstruct() { _shardCollected.AddListener(Collect); }
            protected override void OnDeconstruct() { _shardCollected.RemoveListener(Collect); }
            void Collect() { _shards.activeShardsCount--; }
        }

        class GameplayContext : BaseControllerContext
        {
            /// <summary>
            /// Two shards, so exactly two dispatches bring the count to 0.
            /// </summary>
            public readonly ShardsModel shards = new ShardsModel { activeShardsCount = 2 };
            public readonly Signal shardCollected = new Signal();
            public GameplayContext(ContextView view) : base(view) { }
            protected override void MapBindings()
            {
                injector.Bind<ICoroutineRunner>(view.gameObject.AddComponent<CoroutineRunner>());
                injector.Bind(shards);
                injector.Bind(shardCollected);
            }
            /// <summary>
            /// Each context gets a new controller, which is then constructed with this context's
            /// bindings.
            /// </summary>
            protected override List<BaseController> CreateControllers() { return new List<BaseController> { new ShardsController() }; }
        }

        class ChildContext : BaseControllerContext
        {
            public readonly ShardsModel shards = new ShardsModel();
            public ChildContext(ContextView view, Context parent) : base(view, parent) { }
            /// <summary>
            /// Only the model is rebound here; every other request falls through to the parent.
            /// </summary>
            protected override void MapBindings() { injector.Bind(shards); }
        }

        static Coroutine WaitForShards(Context context)
        {
            // The command comes from the given context's factory, so it reads that context's
            // ShardsModel.
            return context.injector.GetInstance<CommandFactory>().Get<WaitForFallingShardsCommand>().ExecuteAsync();
        }

        [Fact]
        public void ContextInjectsControllersAndCommandsAndAChildShadowsItsParent()
        {
            PlayerLoop.Reset();
            var view = new GameObject("Gameplay").AddComponent<ContextView>();
            var context = new GameplayContext(view);
            context.Start();
            var runner = (CoroutineRunner)context.injector.GetInstance<ICoroutineRunner>();

            // The command waits on the injected model until the controller, listening to the signal, has collected every shard.
            var waiting = EngineTests.Finished(runner, WaitForShards(context));
            // With both shards still out, three frames must not finish the wait.
            PlayerLoop.RunFrames(3);
            Assert.False(waiting());
            context.shardCollected.Dispatch();
            context.shardCollected.Dispatch();
            Assert.Equal(0, context.shards.activeShardsCount);
            // Once the count reaches 0, the wait ends within three frames.
            Assert.True(PlayerLoop.RunUntil(waiting, 3));

            // The child's own model shadows the parent's; the runner and signal come from the parent.
            var child = new ChildContext(new GameObject("Child").AddComponent<ContextView>(), context);
            child.Start();
            // The parent's count is raised after the child starts, yet the child's wait finishes,
            // so the command must see the child's own model.
            context.shards.activeShardsCount = 5;
            Assert.True(PlayerLoop.RunUntil(EngineTests.Finished(runner, WaitForShards(child)), 3));
            Assert.Same(context.shardCollected, child.injector.GetInstance<Signal>());

            // Destroying the view tears the context down: its controller stops listening.
            Object.Destroy(view.gameObject);
            // One frame lets the destruction and its context teardown take effect before the next
            // dispatch.
            PlayerLoop.Frame();
            context.shardCollected.Dispatch();
            Assert.Equal(5, context.shards.activeShardsCount);
        }

        [Fact]
        public void WaitingForShardsGivesUpAfterTenSecondsOfFrameTime()
        {
            PlayerLoop.Reset();
            var context = new GameplayContext(new GameObject("Gameplay").AddComponent<ContextView>());
            context.Start();
            var waiting = EngineTests.Finished((CoroutineRunner)context.injector.GetInstance<ICoroutineRunner>(), WaitForShards(context));
            // No shard is ever collected, so only the timeout ends the wait: it must end after
            // more than 590 frames and within 605.
            Assert.False(PlayerLoop.RunUntil(waiting, 590));
            Assert.True(PlayerLoop.RunUntil(waiting, 15));
        }

        [Fact]
        public void LoadingTheNextSceneTearsDownTheOldScenesContextWhileSdkCoroutinesGoOn()
        {
            PlayerLoop.Reset();
            // The registered ContextView component is what FindObjectOfType finds after the load.
            SceneManager.RegisterScene("Gameplay", typeof(ContextView));
            SceneManager.RegisterScene("Empty");
            SceneManager.LoadScene("Gameplay");
            PlayerLoop.Frame();
            var view = Object.FindObjectOfType<ContextView>();
            var context = new GameplayContext(view);
            context.Start();
            int ticks = 0;
            // This coroutine is started outside the context's runner, so the scene change must not
            // stop it.
            Alsanor.Coroutines.Coroutines.Start(Tick());
            IEnumerator Tick() { while (true) { ticks++; yield return null; } }

            SceneManager.LoadScene("Empty");
            PlayerLoop.Frame();
            // A destroyed engine object compares equal to null.
            Assert.True(view == null);
            context.shardCollected.Dispatch();
            Assert.Equal(2, context.shards.activeShardsCount);
            int before = ticks;
            PlayerLoop.RunFrames(3);
            // The coroutine ticks once per frame, so three frames add exactly three.
            Assert.Equal(before + 3, ticks);
        }
    }
}
