/*
 * Collects the logic-side entities of a level in typed lists: grid groups, logic nodes, triggers,
 * senders, receivers and a range of switch and trigger configs. Every list starts empty, so code
 * can iterate them without null checks. Entries refer to one another through integer ids, which
 * each type's OffsetId moves by a given offset. No serialization is done at this level.
 */
using System.Collections.Generic;
using System;

namespace fenlevio.gameplay.config
{
	[Serializable]
	public class LevelLogicConfig
	{
		public List<GridGroupConfig> gridGroups = new List<GridGroupConfig>();
		public List<LogicNodeConfig> logicNodes = new List<LogicNodeConfig>();
		public List<LogicTriggerConfig> logicTriggers = new List<LogicTriggerConfig>();
		/// <summary>
		/// Senders point at receivers through receiverRefs ids, so both lists must be shifted by
		/// the same offset to keep the links intact.
		/// </summary>
		public List<LogicConnectionSenderConfig> logicSenders = new List<LogicConnectionSenderConfig>();
		public List<LogicConnectionReceiverConfig> logicReceivers = new List<LogicConnectionReceiverConfig>();
		public List<CannonRuleOverwriteSwitchConfig> cannonRuleOverwriteSwitches = new List<CannonRuleOverwriteSwitchConfig>();
		public List<PowerUpAttractorSwitchConfig> powerUpAttractorSwitches = new List<PowerUpAttractorSwitchConfig>();
		public List<HingeAttractorSwitchConfig> hingeAttractorSwitches = new List<HingeAttractorSwitchConfig>();
		public List<PixieAttractorSwitchConfig> pixieAttractorSwitches = new List<PixieAttractorSwitchConfig>();
		public List<PixieDetractorSwitchConfig> pixieDetractorSwitches = new List<PixieDetractorSwitchConfig>();
		public List<TutorialLogicConfig> tutorialLogics = new List<TutorialLogicConfig>();
		public List<TrackFunnelLogicConfig> trackFunnelLogics = new List<TrackFunnelLogicConfig>();
		public List<GameplayStoryElementSwitchConfig> storyElementSwitches = new List<GameplayStoryElementSwitchConfig>();
		public List<LitFireLogicConfig> litFireLogics = new List<LitFireLogicConfig>();
		public List<BlockInputSwitchConfig> blockInputSwitches = new List<BlockInputSwitchConfig>();
		public List<ObjectiveBalloonTriggerLogicConfig> objectiveBalloonTriggers = new List<ObjectiveBalloonTriggerLogicConfig>();
		public List<CameraTopTriggerLogicConfig> cameraTopTriggers = new List<CameraTopTriggerLogicConfig>();
		public List<ColorSequencerConfig> colorSequencers = new List<ColorSequencerConfig>();
	}
}
