/*
 * Gathers the gameplay engines into one object, with one public field per engine interface.
 * GameplayContext binds a single instance of it, so code that resolves it through the injector
 * reaches every engine through one shared holder. Each field starts as null and nothing here
 * assigns one.
 */
namespace fenlevio.gameplay
{
	public class GameplayEngines : IInjectable
	{
		public ISimpleBouncersEngine simpleBouncersEngine;
		public IStringBouncersEngine stringBouncersEngine;
		public ISlidingBouncersEngine slidingBouncersEngine;
		public IBreakableBouncersEngine breakableBouncersEngine;
		public IReactiveBouncersEngine reactiveBouncersEngine;
		public IFireObjectiveEngine fireObjectiveEngine;
		public IGameplayStoryElementEngine gameplayStoryElementEngine;
		public IHelicopterHingesEngine helicopterHingesEngine;
		public IIronBubbleEngine ironBubbleEngine;
		public IIronMagnetEngine ironMagnetEngine;
		public ILiftingBalloonEngine liftingBalloonEngine;
		public IMiniCannonEngine miniCannonEngine;
		public IObjectiveBalloonEngine objectiveBalloonEngine;
		public IObjectiveCollectibleEngine objectiveCollectibleEngine;
		public IPigeonHouseEngine pigeonHouseEngine;
		public IPixiesEngine pixiesEngine;
		public IRopesEngine ropesEngine;
		public IRotatingHingeEngine rotatingHingeEngine;
		public ISlidingHingeEngine slidingHingeEngine;
		public IShelledBubbleEngine shelledBubbleEngine;
		public ISpikesEngine spikesEngine;
		public ISpringEngine springEngine;
		public IStickyBubbleEngine stickyBubbleEngine;
		public ISwitchingHingeEngine switchingHingeEngine;
		public ITurbineEngine turbineEngine;
		public IWindZoneEngine windZoneEngine;
		public IColorPortalEngine colorPortalEngine;
		/// <summary>
		/// This field and SpikedBouncersEngine begin with a capital letter, unlike the others, so
		/// references must use that exact casing.
		/// </summary>
		public IAntiGravityAddOnEngine AntiGravityAddOnEngine;
		public IGolemBubbleEngine golemBubbleEngine;
		public IFlyingBubbleEngine flyingBubbleEngine;
		public ISpikyBubbleEngine spikyBubbleEngine;
		public IGeyserEngine geyserEngine;
		public IBouncersEngine bouncersEngine;
		public ISpikedBouncersEngine SpikedBouncersEngine;
	}
}
