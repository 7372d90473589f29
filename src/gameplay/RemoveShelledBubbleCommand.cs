/*
 * Opens a batch of shelled bubbles. Each shell is unlinked from its grid node and destroyed by the
 * shelled-bubble engine, and the hinges and turbines on that node are turned back on. Grid state
 * is marked dirty, the camera shakes in proportion to the batch size, and at most three open
 * sounds play. The whole batch runs inside one begin/end gameplay state change pair.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using fenlevio.application;

namespace fenlevio.gameplay
{
	public class RemoveShelledBubbleCommand : BaseNoAllocCommand
	{
		#region [CONFIG]
		/// <summary>
		/// Caps the open sounds for one call; e.g. 5 shells play 3 sounds, while 2 shells play 2.
		/// </summary>
		private const int MAX_SOUNDS_PER_FRAME	= 3;

		#endregion [CONFIG]

		#region [STATE]
		//--------------------------------------------------------
		[Inject] protected GameplayEngines				_gameplayEngines;
        //--------------------------------------------------------
        [Inject] protected ICameraShakeEngine			_cameraShakeEngine;

        //--------------------------------------------------------
		[Inject] protected GameplayNoAllocCommands		_gameplayNoAllocCommands;

		//--------------------------------------------------------
		[Inject] protected GameplayStateModel			_gameplayStateModel;

		//
		#endregion [STATE] ..........................................................


		#region [INTERFACE]
		//--------------------------------------------------------
		public void Execute(List<ShelledBubbleData> shelledBubbleList)
		{
			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

			// An empty list still calls the camera shake with zero and plays no sound.
			int shelledBubbleCount 		= shelledBubbleList.Count;

			for (int i = 0; i < shelledBubbleCount; i++)
			{
				ShelledBubbleData shelledBubble		= shelledBubbleList[i];
				GridNodeData 		gridNode		= shelledBubble.gridNode;

				// rebind
				shelledBubble.gridNode 				= null;
				// Clearing shellData means later shellData checks on this node, such as those in
				// the collision commands, find no shell.
				gridNode.shellData 					= null;
				// Request update on Grid State
				_gameplayStateModel.isDirty			= true;
				
				//----------------------------------------------
				_gameplayEngines.shelledBubbleEngine.Destroy( shelledBubble );

				BubbleData bubble 	= gridNode.BubbleData;

				// Nodes without a bubble skip the hinge handling but still have their turbines
				// processed.
				if (bubble != null)
				{
					HingeData hinge 			= bubble.hinge;
					SwitchingHingeData hingeSwitching	= bubble.switchingHinge;
					RotatingHingeData hingeRotating = bubble.rotatingHinge;

					if( hinge != null)
					{
						// Only sliding hinges have their appearance restored here; other hinge
						// types are left as they are.
						if (hinge.hingeType == config.HingeType.Sliding)
						{
							_gameplayEngines.slidingHingeEngine.SetSlidingHingeAppearanceActive( hinge, true );
						}
					}

					if (hingeSwitching != null)
					{
						_gameplayEngines.switchingHingeEngine.UpdateSwitchingHinge( hingeSwitching );
					}

					if(hingeRotating != null)
					{
						_gameplayEngines.rotatingHingeEngine.SetRotatingHingeAppearanceActive(hingeRotating, true );
					}
				}

				for (int j = 0; j < gridNode.turbines.Count; j++)
				{
					TurbineData turbine		= gridNode.turbines[j];

					_gameplayEngines.turbineEngine.SetTurbineAppearanceActive( turbine, true );

					// Turbines still clogged by a grid node become visible but are not launched.
					if (turbine.cloggingGridNode == null)
					{
						_gameplayEngines.turbineEngine.Launch( turbine );
					}
				}
				//----------------------------------------------
			}

			// Passes three per shell; e.g. two shells pass 6.
			_cameraShakeEngine.ShakeWithGridNodesExploded( shelledBubbleCount * 3);
			
			for (int j = Mathf.Min(shelledBubbleCount, MAX_SOUNDS_PER_FRAME), i = 0; i < j; i++)
			{
				PlaySoundCommand.Data sound = new PlaySoundCommand.Data().ConfigureAsSFX( Sounds.Gameplay.SHELLED_BUBBLE_OPEN, 1f, UnityEngine.Random.Range(0.9f, 1.1f) );
				_gameplayNoAllocCommands.PlaySoundCommand.Execute( sound );
			}
			
			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
		}

		#endregion [INTERFACE] ..........................................................
	}

}
