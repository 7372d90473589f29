/*
 * Turns a LevelConfig into one byte array. Serialize writes every element list into one stream,
 * one type at a time in a fixed order. Each call to the generic SerializeElements adds a header
 * entry with the type, the count and the start position of its block. The flags for helicopter
 * hinges and reactive bouncers are set after all elements are written. The header and the level's
 * properties then go into a second stream, which is placed in front of the element bytes. The
 * header field is shared state, so Serialize must create it before any element is written.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;


namespace fenlevio.gameplay.config
{
	public class LevelConfigByteSerializationConstants
	{
		/// <summary>
		/// The generic SerializeElements checks each type against this list and throws for any type
		/// missing from it. Only membership is tested, so the order of this list does not set the
		/// order of the blocks.
		/// </summary>
		public static readonly List<Type> SERIALIZABLE_ELEMENTS = new List<Type>
		{
			typeof(BubbleConfig),
			typeof(IronBubbleConfig),
			typeof(ObjectiveCollectibleConfig),
			typeof(StickyBubbleConfig),
			typeof(PigeonHouseConfig),
			typeof(LiftingBalloonConfig),
			typeof(SimpleBouncerConfig),
			typeof(SlidingBouncerConfig),
			typeof(BreakableBouncerConfig),
			typeof(IronMagnetConfig),
			typeof(ObjectiveBalloonConfig),
			typeof(RopeConfig),
			typeof(SpikesConfig),
			typeof(TorchConfig),
			typeof(TorchRoomDelimiterConfig),
			typeof(StringBouncerConfig),
			typeof(WindZoneConfig),
			typeof(GameplayStoryElementConfig),
			typeof(ShelledBubbleConfig),
			typeof(TurbineConfig),
			typeof(SlidingHingeAnchorConfig),
			typeof(SpringConfig),
			typeof(MiniCannonConfig),
			typeof(SwitchingHingeConfig),
			typeof(PixieConfig),
			typeof(ColorPortalConfig),
			typeof(AntiGravityAddOnConfig),
			typeof(GolemBubbleConfig),
			typeof(FlyingBubbleConfig),
			typeof(GeyserConfig),
			typeof(RotatingHingeConfig),
			typeof(SpikyBubbleConfig),
			typeof(GridGroupConfig),
			typeof(LogicNodeConfig),
			typeof(LogicTriggerConfig),
			typeof(LogicConnectionSenderConfig),
			typeof(LogicConnectionReceiverConfig),
			typeof(CannonRuleOverwriteSwitchConfig),
			typeof(PowerUpAttractorSwitchConfig),
			typeof(HingeAttractorSwitchConfig),
			typeof(PixieAttractorSwitchConfig),
			typeof(PixieDetractorSwitchConfig),
			typeof(TutorialLogicConfig),
			typeof(TrackFunnelLogicConfig),
			typeof(GameplayStoryElementSwitchConfig),
			typeof(LitFireLogicConfig),
			typeof(BlockInputSwitchConfig),
			typeof(ObjectiveBalloonTriggerLogicConfig),
			typeof(CameraTopTriggerLogicConfig),
			typeof(ColorSequencerConfig)
		};
	}

	public class LevelConfigByteSerializer 
	{
		/// <summary>
		/// Filled during one Serialize call and replaced at the start of the next one.
		/// </summary>
		LevelConfigByteSerializationHeader header;

		/// <summary>
		/// Writes each element of one type back to back, then adds one header entry for that block.
		/// An empty list writes no bytes but still adds an entry with count 0.
		/// </summary>
		void SerializeElements<T>(BinaryWriter writer, List<T> elements) where T : BaseIdConfig
		{
			if (!LevelConfigByteSerializationConstants.SERIALIZABLE_ELEMENTS.Contains (typeof(T))) {
				throw new UnityException ("Type " + typeof(T).Name + " is not in list of serializable elements");
			}

			// Taken before writing, so it is the block's start within the element stream, not
			// within the final array, where the header and properties come first.
			long offset = writer.BaseStream.Position;

			for (int i = 0; i < elements.Count; ++i) {
				elements [i].SerializeBytes (writer);
			}
			// For example, if there are 3 bubbles, the bubble entry has offset 0 and the iron
			// bubble entry starts where the third bubble's bytes ended.
			header.entries.Add (new LevelConfigByteSerializationHeader.HeaderEntry {
				type = typeof(T),
				count = elements.Count,
				offset = (int)offset
			});
		}


		/// <summary>
		/// The order of these calls fixes both the order of the blocks in the element bytes and the
		/// order of the header entries.
		/// </summary>
		void SerializeElements(BinaryWriter writer, LevelConfig levelConfig)
		{
			SerializeElements (writer, levelConfig.bubbles);
			SerializeElements (writer, levelConfig.ironBubbles);
			SerializeElements (writer, levelConfig.objectiveCollectibles);
			SerializeElements (writer, levelConfig.stickyBubbles);
			SerializeElements (writer, levelConfig.pigeonHouses);
			SerializeElements (writer, levelConfig.liftingBalloons);
			SerializeElements (writer, levelConfig.bouncers);
			SerializeElements (writer, levelConfig.slidingBouncers);
			SerializeElements (writer, levelConfig.breakableBouncers);
			SerializeElements (writer, levelConfig.ironMagnets);
			SerializeElements (writer, levelConfig.objectiveBalloons);
			SerializeElements (writer, levelConfig.ropes);
			SerializeElements (writer, levelConfig.spikes);
			SerializeElements (writer, levelConfig.torches);
			SerializeElements (writer, levelConfig.torchRoomDelimiters);
			SerializeElements (writer, levelConfig.stringBouncers);
			SerializeElements (writer, levelConfig.windZones);
			SerializeElements (writer, levelConfig.storyElements);
			SerializeElements (writer, levelConfig.shelledBubbles);
			SerializeElements (writer, levelConfig.antiGravityAddOns);
			SerializeElements (writer, levelConfig.turbines);
			SerializeElements (writer, levelConfig.slidingHingeAnchors);
			SerializeElements (writer, levelConfig.springs);
			SerializeElements (writer, levelConfig.miniCannons);
			SerializeElements (writer, levelConfig.switchingHinges);
			SerializeElements (writer, levelConfig.pixies);
			SerializeElements (writer, levelConfig.colorPortals);
			SerializeElements (writer, levelConfig.golemBubbles);
			SerializeElements (writer, levelConfig.flyingBubbles);
			SerializeElements (writer, levelConfig.geysers);
			SerializeElements (writer, levelConfig.rotatingHinges);
			SerializeElements (writer, levelConfig.spikyBubbles);


			// Logic elements are read from levelConfig.logic and follow all gameplay elements.
			SerializeElements (writer, levelConfig.logic.gridGroups);
			SerializeElements (writer, levelConfig.logic.logicNodes);
			SerializeElements (writer, levelConfig.logic.logicTriggers);
			SerializeElements (writer, levelConfig.logic.logicSenders);
			SerializeElements (writer, levelConfig.logic.logicReceivers);
			SerializeElements (writer, levelConfig.logic.cannonRuleOverwriteSwitches);
			SerializeElements (writer, levelConfig.logic.powerUpAttractorSwitches);
			SerializeElements (writer, levelConfig.logic.hingeAttractorSwitches);
			SerializeElements (writer, levelConfig.logic.pixieAttractorSwitches);
			SerializeElements (writer, levelConfig.logic.pixieDetractorSwitches);
			SerializeElements (writer, levelConfig.logic.tutorialLogics);
			SerializeElements (writer, levelConfig.logic.trackFunnelLogics);
			SerializeElements (writer, levelConfig.logic.storyElementSwitches);
			SerializeElements (writer, levelConfig.logic.litFireLogics);
			SerializeElements (writer, levelConfig.logic.blockInputSwitches);
			SerializeElements (writer, levelConfig.logic.objectiveBalloonTriggers);
			SerializeElements (writer, levelConfig.logic.cameraTopTriggers);
			SerializeElements (writer, levelConfig.logic.colorSequencers);

			//Flags
			header.hasHelicopters = false;
			// There is no early exit, and one helicopter hinge among the bubbles is enough to
			// leave the flag true.
			foreach (var bubble in levelConfig.bubbles) {
				if (bubble.hinge.type == HingeType.Helicopter) {
					header.hasHelicopters = true;
				}
			}
			header.hasReactiveBouncers = false;
			foreach (var bouncer in levelConfig.bouncers) {
				if (bouncer.type == SimpleBouncerConfig.Type.Reactive) {
					header.hasReactiveBouncers = true;
				}
			}
		}


		/// <summary>
		/// Elements are written first because the header entries and flags are only known
		/// afterwards, yet the header must come before the elements in the result.
		/// </summary>
		public byte[] Serialize(LevelConfig levelConfig)
		{
			using (MemoryStream ms = new MemoryStream ()) {
				// A fresh header means a second call on the same instance does not carry over the
				// previous level's entries.
				header = new LevelConfigByteSerializationHeader ();
				//Serialize elements
				using (var writer = new BinaryWriter (ms)) {
					SerializeElements (writer, levelConfig);
				}
				// MemoryStream.ToArray still works after the writer has closed the stream.
				var bytes = ms.ToArray();

				using (MemoryStream ms2 = new MemoryStream ()) {
					using (var writer = new BinaryWriter (ms2)) {
						//Serialize header
						header.SerializeBytes (writer);
						//Serialize properties
						levelConfig.SerializeLevelConfigPropertiesBytes (writer);
					}
					// Holds the header followed by the properties. Its length grows with the
					// number of entries, and the recorded offsets are not shifted by it.
					var bytes2 = ms2.ToArray();
					//Merge header together with elements
					using (MemoryStream ms3 = new MemoryStream(sizeof(int) + bytes2.Length + bytes.Length)) {
						// The result is the header and property bytes followed by the element
						// bytes. The constructor argument only presizes the buffer.
						ms3.Write (bytes2, 0, bytes2.Length);
						ms3.Write (bytes, 0, bytes.Length);
						return ms3.ToArray ();
					}
				}
			}
		}

	}
}
