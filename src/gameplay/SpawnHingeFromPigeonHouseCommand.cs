/*
 * Throws a single hinge from the pigeon house at a grid bubble. When it lands, any shell on that
 * bubble is removed and a normal hinge is built for it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{

	public class SpawnHingeFromPigeonHouseCommand : BaseSpawnFromPigeonHouseCommand
	{
		[Inject]
		protected IHingesEngine _hingesEngine;
		
		protected override int GetProjectileCount()
		{
			return 1;
		}
		
		protected override bool IsValidTarget(BubbleData bubbleData) 
		{
			// Rejects bubbles that are already targeted, sometimes fixed, or on a node with no
			// links. It also rejects bubbles with a power-up, a pixie, the black colour or a golem
			// on their node.
			return !bubbleData.isThrowTarget
			       && !bubbleData.IsSometimesFixed
			       && bubbleData.GridNodeData.IsConnectedToOtherNodes
			       && bubbleData.powerUp == null
			       && bubbleData.pixie == null
			       && bubbleData.color != BubbleColor.Black
			       && bubbleData.GridNodeData.golemData == null;
		}

		protected override IEnumerator StartThrow(BubbleData candidate, Vector2 throwOrigin)
		{
			var flightData = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.PIGEON_HOUSE_HINGE_FLIGHT);
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(flightData);
			// Waits for the hinge flight, after which the base command checks whether the bubble
			// is still on the grid.
			yield return _hingesEngine.StartThrowHinge(throwOrigin, candidate);
		}

		protected override void CompleteThrow(BubbleData candidate)
		{
			var attachData = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.PIGEON_HOUSE_HINGE_ATTACH);
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(attachData);
			
			// The shell is removed before the hinge is built on the same bubble.
			if(candidate.GridNodeData.shellData != null)
				_gameplayNoAllocCommands.RemoveShelledBubbleCommand.Execute(new List<ShelledBubbleData>{candidate.GridNodeData.shellData});
			_gameplayNoAllocCommands.BuildHingeForBubbleCommand.Execute(HingeType.Normal,false,candidate);
		}

	}


}
