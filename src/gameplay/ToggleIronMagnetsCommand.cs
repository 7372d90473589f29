/*
 * Flips every On magnet to Off and every Off magnet to On, leaving AlwaysOn magnets unchanged. It
 * plays a sound for magnets whose range reaches the screen, then asks the engine to refresh the
 * visuals and the active list.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;
using UnityEngine;

namespace fenlevio.gameplay {
	public class ToggleIronMagnetsCommand : BaseNoAllocCommand {
		#region Dependencies
		[Inject]
		protected IronMagnetModel _ironMagnetModel;
		[Inject]
		protected GameplayEngines _gameplayEngines;
		[Inject]
		protected ILevelScrollEngine _levelScrollEngine;
		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;
		#endregion

		#region Public API
		public void Execute() {
			List<IronMagnetData> ironMagnets = _ironMagnetModel.ironMagnets;
			// The count is cached once. Toggling does not change the list.
			for (int i = 0, n = ironMagnets.Count; i < n; ++i) {
				IronMagnetData ironMagnetData = ironMagnets[i];
				ToggleIronMagnet(ironMagnetData);
			}
		}
		#endregion

		private void ToggleIronMagnet(IronMagnetData ironMagnetData) {
			if (ironMagnetData.state == IronMagnetState.On) {
				ironMagnetData.state = IronMagnetState.Off;
			} else if (ironMagnetData.state == IronMagnetState.Off) {
				ironMagnetData.state = IronMagnetState.On;
			}
			
			MakeSound(ironMagnetData);
			
			// Called for every magnet, including AlwaysOn ones, which simply have their current
			// state applied again.
			_gameplayEngines.ironMagnetEngine.UpdateMagnet(ironMagnetData);
		}
		
		private void MakeSound(IronMagnetData ironMagnetData) {
			if (ironMagnetData.state == IronMagnetState.AlwaysOn) {
				return;
			}
			
			float magnetWorldY = _gameplayEngines.ironMagnetEngine.GetMagnetY(ironMagnetData);
			float screenTopY = _levelScrollEngine.GetCurrentScreenTopY();
			// The sound plays once the screen top reaches the bottom of the magnet's radius. For a
			// magnet at y 20 with radius 5, the threshold is 15: a screen top at 16 plays the
			// sound, and one at 14 stays silent.
			float soundToneThreshold = magnetWorldY - ironMagnetData.radius;

			if (screenTopY >= soundToneThreshold) {
				bool activating = ironMagnetData.state == IronMagnetState.On;
				
				var data = new PlaySoundCommand.Data();
				// The two random ranges vary the sound on each play. The new state chooses between
				// the open and close sounds.
				data = data.ConfigureAsSFX(activating ? Sounds.Gameplay.IRON_ATTRACTOR_OPEN : Sounds.Gameplay.IRON_ATTRACTOR_CLOSE, Random.Range(0.6f, 1f), Random.Range(0.9f, 1f));
				_gameplayNoAllocCommands.PlaySoundCommand.Execute(data);

				// Only opening adds the tail sound, played with fixed values of 1 and 1.
				if (activating) {
					var tailData = new PlaySoundCommand.Data();
					tailData = tailData.ConfigureAsSFX(Sounds.Gameplay.IRON_ATTRACTOR_OPEN_TAIL, 1f, 1f);
					_gameplayNoAllocCommands.PlaySoundCommand.Execute(tailData);
				}
			}
		}
	}
}
