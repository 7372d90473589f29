/*
 * Creates magnet behaviours from data, choosing a prefab by strength. It tracks which magnets are
 * currently active and gives that list to the bubble engine as its magnets provider. UpdateMagnet
 * turns a magnet's state into its visuals and its place in the list. DestroyMagnet takes the
 * magnet out of the list at once and deactivates its object only after the fade-out ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay;
using fenlevio.gameplay.config;
using IronMagnetStrength = fenlevio.gameplay.config.IronMagnetStrength;

namespace fenlevio.gameplay {

	public class IronMagnetEngine : BaseHexGridEngine, IIronMagnetEngine, IActiveMagnetsProvider {
		public IronMagnetBehaviour lightIronMagnetPrefab;
		public IronMagnetBehaviour mediumIronMagnetPrefab;
		public IronMagnetBehaviour heavyIronMagnetPrefab;
		#region ActiveMagnets

		/// <summary>
		/// This is the live list, not a copy. The influenced bubble behaviours read it on every
		/// update.
		/// </summary>
		public List<IronMagnetBehaviour> ActiveMagnets => _activeMagnets;
		readonly List<IronMagnetBehaviour> _activeMagnets = new List<IronMagnetBehaviour>();

		#endregion

		public void SetupForIronBubbles(IIronBubbleEngine ironBubbleEngine) {
			ironBubbleEngine.SetActiveMagnetsProvider(this);
		}

		public void CreateMagnet(IronMagnetData data, Vector2 position) {
			IronMagnetBehaviour behaviour = Instantiate(GetPrefabForStrength(data.strength), transform);
			AttachBehaviourToData(data, behaviour);

			behaviour.transform.localPosition = position;

			// Applies the initial state right away, so an On or AlwaysOn magnet is listed as
			// active from creation.
			UpdateMagnet(data);
		}

		public void DestroyMagnet(IronMagnetData data) {
			StartCoroutine(DestroyMagnetRoutine(data));
		}
		
		public void UpdateMagnet(IronMagnetData data) {
			// Both On and AlwaysOn count as active.
			bool isActive = data.state != IronMagnetState.Off;

			
			IronMagnetBehaviour behaviour = GetBehaviourFromData<IronMagnetBehaviour>(data);
			if (data.state == IronMagnetState.AlwaysOn) {
				behaviour.SetAlwaysOn();
			}
			behaviour.SetActive(isActive);

			if (isActive) {
				// The Contains check keeps a magnet from being listed twice when UpdateMagnet is
				// called repeatedly.
				if (!_activeMagnets.Contains(behaviour)) {
					_activeMagnets.Add(behaviour);
				}
			}
			else {
				_activeMagnets.Remove(behaviour);
			}
		}

		public float GetMagnetY(IronMagnetData data) {
			IronMagnetBehaviour behaviour = GetBehaviourFromData<IronMagnetBehaviour>(data);

			return behaviour.transform.position.y;
		}
		
		private IronMagnetBehaviour GetPrefabForStrength(IronMagnetStrength strength) {
			switch (strength) {
				case IronMagnetStrength.Light:
					return this.lightIronMagnetPrefab;
				case IronMagnetStrength.Medium:
					return this.mediumIronMagnetPrefab;
				case IronMagnetStrength.Heavy:
					return this.heavyIronMagnetPrefab;
			}
			
			// Any unmatched strength falls back to the light prefab.
			return this.lightIronMagnetPrefab;
		}

		private IEnumerator DestroyMagnetRoutine(IronMagnetData data) {
			IronMagnetBehaviour magnetBehaviour = GetBehaviourFromData<IronMagnetBehaviour>(data);
			
			// The magnet is dropped from the list before its fade, so bubbles stop being pulled at
			// once. Its scroll collider is disabled at the same moment.
			this._activeMagnets.Remove(magnetBehaviour);
			magnetBehaviour.levelScrollCollider.enabled = false;
			
			yield return magnetBehaviour.FadeOut();
			
			
			DetachDataBehaviour<IronMagnetData, IronMagnetBehaviour>(data).DeactivateGameObject();
		}
	}
}
