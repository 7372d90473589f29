/*
 * Declares the cannon contract. Signals announce shoot, swap and aim requests. Callers push in
 * bubbles, input, per-frame updates and display changes through its methods.
 */
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
	public interface ICannonEngine : IBaseEngine
	{
		/// <summary>
		/// Raised with a CannonEngine.ShootBubbleVO payload, so listeners get the shot details as
		/// one value object.
		/// </summary>
		Signal<CannonEngine.ShootBubbleVO> RequestShootBubble { get; }
		Signal RequestSwapBubbles { get; }
		Signal<bool> ShotAimSignal { get; }
		
		void MirrorCannonStand();
		void SetupCannonCharacter(SpineCharacterWrapper character);
		void Load(CannonBubbleData currentBubble, CannonBubbleData nextBubble);
		void RemoveCurrentBubble(CannonBubbleData bubble);
		void Swap(CannonBubbleData currentBubble, CannonBubbleData nextBubble);
		void ChangeBubbleColor(CannonBubbleData bubble);
		void UpdateLock(bool isLocked);
		/// <summary>
		/// Takes the drag position together with its GameplayInputEngine.DragInputState, so one
		/// method handles the whole drag.
		/// </summary>
		void HandleDragInput(UnityEngine.Vector2 position, GameplayInputEngine.DragInputState state);
		void HandleTapInput(UnityEngine.Vector2 position);
		void HandleUpdate(float dt);
		void ShootFireworkBubble(float angle);
		void SetShotsLeftDisplay(int amount);
		void PlayCharacterAnimation(CannonCharacterAnimation characterAnimation);
		void SetCharacterShootingAnimation(bool isShooting);
		void Hide();
		void Show();
		BubblesSwapArea.Data GetSwapAreaData();
		ICannonInputStatisticsReadonly GetCannonStatistics();
	}
}
