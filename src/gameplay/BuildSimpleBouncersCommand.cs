/*
 * Creates simple bouncers from configs. Five shape types go to the simple bouncers engine with new
 * SimpleBouncerData. The Reactive type goes to the reactive bouncers engine with only a position
 * and a size tier taken from the scale. Any other type is logged as an error and skipped, and the
 * loop carries on.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;
using SimpleBouncerConfig = fenlevio.gameplay.config.SimpleBouncerConfig;

namespace fenlevio.gameplay
{
	public class BuildSimpleBouncersCommand : BaseCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;

		public void Execute(IEnumerable<SimpleBouncerConfig> bouncers)
		{
            BuildBouncers(bouncers);
        }

        private void BuildBouncers(IEnumerable<SimpleBouncerConfig> bouncers)
        {
            foreach (var bouncerConfig in bouncers)
            {
                switch (bouncerConfig.type)
                {
                    case SimpleBouncerConfig.Type.Round:
                    case SimpleBouncerConfig.Type.Square:
                    case SimpleBouncerConfig.Type.Rect:
                    case SimpleBouncerConfig.Type.RoundRect:
                    case SimpleBouncerConfig.Type.Triangle:
                        CreateBouncer(bouncerConfig);
                        break;
                    case SimpleBouncerConfig.Type.Reactive:
                        CreateReactiveBouncer(bouncerConfig);
                        break;
                    default:
                        SBDebug.LogError("Unsupported bouncer type", bouncerConfig.type.ToString());
                        break;
                }
            }
        }

        private void CreateBouncer(SimpleBouncerConfig bouncerConfig)
        {
            var creationVO = new SimpleBouncersEngine.CreateBouncerVO(bouncerConfig, new SimpleBouncerData());
            _gameplayEngines.simpleBouncersEngine.CreateBouncer(creationVO);
        }

        private void CreateReactiveBouncer(SimpleBouncerConfig bouncerConfig)
        {
            var bouncerData = new ReactiveBouncerData {size = GetReactiveBouncerSizeFromScale(bouncerConfig.transform.scl)};
            // The position is converted to a Vector3 and then assigned to a Vector2, so its z
            // component is dropped.
            UnityEngine.Vector2 pos = bouncerConfig.transform.pos.ToVector3();
            
            var creationVO = new ReactiveBouncersEngine.CreateBouncerVO(bouncerData, pos);
            _gameplayEngines.reactiveBouncersEngine.CreateBouncer(creationVO);
        }

        /// <summary>
        /// Only the x scale is read, by exact comparison with 1. For example, 1.5 gives Large, 0.5
        /// gives Small, exactly 1 gives Medium and 1.0001 gives Large; y is ignored.
        /// </summary>
        private static ReactiveBouncerData.Size GetReactiveBouncerSizeFromScale(Vec2 scl)
        {
            if (scl.x > 1)
            {
                return ReactiveBouncerData.Size.Large;
            }
            if (scl.x < 1)
            {
                return ReactiveBouncerData.Size.Small;
            }

            return ReactiveBouncerData.Size.Medium;
        }
    }
}
