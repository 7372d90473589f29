/*
 * Routes the bubble engine's collision signals to gameplay commands, subscribing on post-construct
 * and unsubscribing on deconstruct. The bubble-bubble and bubble-obstacle handlers wrap their work
 * in a begin/end gameplay state change pair. Inside that pair they try resolutions in a fixed
 * order and skip later steps once one reports success: spiky collisions, then snapping and grid
 * explosions, then shells and jumping bombs. Obstacle hits open a shell on a fast enough impact,
 * then apply the jumping-bomb, bounce-counter and health rules. A sound plays if the bubble is
 * still shot afterward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.gameplay
{
	public class CollisionController : BaseCommandController
	{
		#region [CONFIG]
		/// <summary>
		/// Speed above which an obstacle hit opens a shell; e.g. velocity (0.2,0.2) has a magnitude
		/// of about 0.28 and opens it, while (0.1,0.2) at about 0.22 does not.
		/// </summary>
		private const float SHOT_BUBBLE_COLLISION_MAGNITUDE_THRESHOLD	= 0.25f;

		#endregion [CONFIG]

		#region [STATE]
		//──────────────────────────────────────────────────────────────────────────────
		// | STATE |
		//──────────────────────────────────────────────────────────────────────────────
		//
		[Inject] protected GameplayNoAllocCommands  _gameplayNoAllocCommands;

		//--------------------------------------------------------
		[Inject] protected IBubblesEngine           _bubblesEngine;

		//
		#endregion [STATE] ..........................................................



		#region [HANDLERS]
		//──────────────────────────────────────────────────────────────────────────────
		// | HANDLERS |
		//──────────────────────────────────────────────────────────────────────────────
		//
		protected override void OnPostConstruct()
		{
			// These handlers must match the ones removed in OnDeconstruct, or the signals would
			// keep calling into a deconstructed controller.
			_bubblesEngine.BubbleBubblePreCollidesSignal		.AddListener( HandleBubbleBubblePreCollision	);
			_bubblesEngine.BubbleBubbleCollidesSignal			.AddListener( HandleBubbleBubbleCollision		);
			_bubblesEngine.BubbleLiftingBalloonCollisionSignal	.AddListener( HandleBubbleLiftingBalloonCollision );
			_bubblesEngine.BubbleObstacleCollidesSignal			.AddListener( HandleBubbleObstacleCollision		);
		}
		//--------------------------------------------------------

		protected override void OnDeconstruct()
		{
			_bubblesEngine.BubbleBubblePreCollidesSignal		.RemoveListener( HandleBubbleBubblePreCollision	);
			_bubblesEngine.BubbleBubbleCollidesSignal			.RemoveListener( HandleBubbleBubbleCollision	);
			_bubblesEngine.BubbleLiftingBalloonCollisionSignal	.RemoveListener( HandleBubbleLiftingBalloonCollision );
			_bubblesEngine.BubbleObstacleCollidesSignal			.RemoveListener( HandleBubbleObstacleCollision	);
		}

		//--------------------------------------------------------
		// - Collisions

		private void HandleBubbleBubblePreCollision(BubbleData bubble1, BubbleData bubble2)
		{
			// The shot flags are captured before any command runs, because the commands below can
			// change the bubbles' states; the later checks use the state at the moment of contact.
			bool bubble1WasShot		= bubble1.state == BubbleState.Shot;
			bool bubble2WasShot		= bubble2.state == BubbleState.Shot;

			// * Begin state change
			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
			
			// Spiky resolution goes first; if it handles the pair, nothing else runs.
			bool resolved			= _gameplayNoAllocCommands.ResolveSpikyBubbleCollisionCommand	.Execute( bubble1, bubble2 );
			
			if (!resolved)
			{
				// Snapping only happens when a shot bubble meets a grid bubble of the same color
				// (see SnapAfterPreCollisionCommand).
				bool snapped		= _gameplayNoAllocCommands.SnapAfterPreCollisionCommand.Execute( bubble1, bubble2 );
				
				if (snapped)
				{
					// After the snap, a grid group of three or more explodes with the shot-to-grid
					// reason.
					resolved		= _gameplayNoAllocCommands.ResolveGridExplosionCommand.Execute( bubble1:bubble1, bubble2:bubble2, isCausedByShot:true );

					if (!resolved)
					{
						// A successful snap means one of the two was shot, so if bubble1 was not,
						// bubble2 is the bubble that snapped.
						BubbleData snappedBubble		= bubble1WasShot ? bubble1 : bubble2;
						
						// Without an explosion, shells around the snapped node are still opened.
						_gameplayNoAllocCommands.ResolveShelledBubblesAroundShotNodeCommand.Execute( snappedBubble.GridNodeData );
					}

					// Jumping bombs are checked whether or not an explosion happened.
					if (bubble1WasShot)
					{
						_gameplayNoAllocCommands.ResolveJumpingBombOnBubbleCollisionCommand.Execute( shotBubble:bubble1, otherBubble:bubble2 );
					}
					else if (bubble2WasShot)
					{
						_gameplayNoAllocCommands.ResolveJumpingBombOnBubbleCollisionCommand.Execute( shotBubble:bubble2, otherBubble:bubble1 );
					}


				}
				else if (bubble1.state == BubbleState.Grid && bubble2.state == BubbleState.Grid)
				{
					// - On Grid before collision
					_gameplayNoAllocCommands.ResolveGridExplosionCommand.Execute( bubble1:bubble1, bubble2:bubble2, isCausedByShot:false );
				}
			}
			
			// * End state change
			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
		}
		//--------------------------------------------------------

		private void HandleBubbleBubbleCollision(BubblesEngine.BubbleBubbleCollisionVO bubbleBubbleCollisionVo)
		{
			BubbleData bubble1		= bubbleBubbleCollisionVo.bubble1;
			BubbleData bubble2		= bubbleBubbleCollisionVo.bubble2;

			bool bubble1WasShot		= bubble1.state == BubbleState.Shot;
			bool bubble2WasShot		= bubble2.state == BubbleState.Shot;

			// * Begin state change
			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

			//========================================================
			bool resolved			= false;

			// Shelled pairs only open their shells; resolved stays false, so the bounce counter,
			// health and bomb handling below still run.
			if (BubbleDataHelper.IsOneOfThemShelled( bubble1, bubble2 ))
			{
				_gameplayNoAllocCommands.ResolveShelledBubbleCollisionCommand.Execute( gridNode1:bubble1.GridNodeData, gridNode2:bubble2.GridNodeData );
			}
			else if (!BubbleDataHelper.IsOneOfThemClosedGolem( bubble1, bubble2 ))
			{
				// Reached only when neither bubble is shelled or a closed golem; a closed golem
				// skips both the spiky and the explosion checks.
				resolved		= _gameplayNoAllocCommands.ResolveSpikyBubbleCollisionCommand.Execute( bubble1, bubble2 );
				
				if (!resolved)
				{
					// Runs before the explosion check, which only considers bubbles that are
					// already in the grid.
					_gameplayNoAllocCommands.AttachBubbleToGridIfFallingCommand.Execute( bubble1:bubble1, bubble2:bubble2, contact:bubbleBubbleCollisionVo.contact );
					resolved		= _gameplayNoAllocCommands.ResolveGridExplosionCommand.Execute( bubble1:bubble1, bubble2:bubble2, isCausedByShot:bubble1WasShot || bubble2WasShot );
				}
			}
			
			// Runs when nothing exploded or was resolved as spiky, which includes every shelled or
			// closed-golem pair.
			if (!resolved)
			{
				// Only bubble1 has its bounce count and health reduced, and both commands ignore
				// it unless it is shot.
				_gameplayNoAllocCommands.ReduceShotBubbleCollisionsCounterCommand	.Execute( bubble1 );
				_gameplayNoAllocCommands.ReduceShotBubbleHealthCommand				.Execute( bubble1, isObstacle:false );

				if (bubble1WasShot)
				{
					_gameplayNoAllocCommands.ResolveJumpingBombOnBubbleCollisionCommand.Execute( shotBubble:bubble1, otherBubble:bubble2 );

					// The two extra arguments are random values between 0.5 and 1, so repeated
					// bounces vary.
					PlaySoundCommand.Data sound		= new PlaySoundCommand.Data().ConfigureAsSFX( Sounds.Gameplay.BUBBLE_BOUNCE_WALL, UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Random.Range(0.5f, 1f) );
					_gameplayNoAllocCommands.PlaySoundCommand.Execute( sound );
				}
			}
			//========================================================

			// * End state change
			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
		}
		//--------------------------------------------------------
		private void HandleBubbleLiftingBalloonCollision(BubbleData bubble, LiftingBalloonData liftingBalloon)
		{
			// Only moving bubbles (falling or shot) pop a balloon; a grid bubble touching one
			// leaves it intact.
			if (bubble.state == BubbleState.Falling || bubble.state == BubbleState.Shot)
			{
				_gameplayNoAllocCommands.DestroyLiftingBalloonCommand.Execute( liftingBalloon );
			}
		}

		private void HandleBubbleObstacleCollision(BubbleData bubble, BubbleCollisionVO collisionVO)
		{
			// * Begin state change
			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

			//========================================================
			// ShelledBubble Resolution
			if (bubble.GridNodeData.shellData != null && collisionVO.collisionVelocity.magnitude > SHOT_BUBBLE_COLLISION_MAGNITUDE_THRESHOLD)
			{
				// A shelled node loses its shell only when the impact is faster than the
				// threshold; slower touches leave the shell in place.
				_gameplayNoAllocCommands.RemoveShelledBubbleCommand.Execute( new List<ShelledBubbleData>() { bubble.GridNodeData.shellData } );
			}	

			// Common
			// * Power-up jumping-bomb
			_gameplayNoAllocCommands.ResolveJumpingBombOnGenericCollisionCommand	.Execute( collisionVO, bubble );
			// * Discrete collision
			_gameplayNoAllocCommands.ReduceShotBubbleCollisionsCounterCommand		.Execute( bubble );
			// * Inflict damage
			_gameplayNoAllocCommands.ReduceShotBubbleHealthCommand					.Execute( bubble, isObstacle:true );
			//========================================================

			// * End state change
			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();

			// Checked after the commands above, so the sound depends on the bubble's state once
			// damage has been applied.
			if (bubble.state == BubbleState.Shot)
			{
				PlaySoundCommand.Data sound		= new PlaySoundCommand.Data().ConfigureAsSFX( GetBubbleObstacleSound(collisionVO.otherColliderType), UnityEngine.Random.Range(0.5f,1f), UnityEngine.Random.Range(0.5f,1f) );
				_gameplayNoAllocCommands.PlaySoundCommand.Execute( sound );
			}

		}

		/// <summary>
		/// Metal colliders get their own hit sound; every other collider type uses the wall-bounce
		/// sound.
		/// </summary>
		private string GetBubbleObstacleSound(ColliderType type)
		{
			switch (type) 
			{
				case ColliderType.Metal:
					return Sounds.Gameplay.METAL_BUBBLE_HIT;
				default:
					return Sounds.Gameplay.BUBBLE_BOUNCE_WALL;
			}
		}

		#endregion [HANDLERS] ........................................................ 
	}
}
