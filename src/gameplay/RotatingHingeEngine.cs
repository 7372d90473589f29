/*
 * Creates, rotates and removes rotating hinges and pools the Spine characters they show. Create
 * picks the plain or golden prefab, joins it to the bubble's rigidbody and subscribes to its
 * result signal. RotateHinge flood-fills the solid structure around the hinged node to size the
 * motor torque. Destroy unsubscribes and plays a parachute exit before returning the character to
 * the pool. SetupWithSpineCharacter must run before any hinge needs a character, because an empty
 * pool clones that prefab.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

#pragma warning disable CS0436

namespace fenlevio.gameplay
{
	public class RotatingHingeEngine : BaseHexGridEngine, IRotatingHingeEngine, RotatingHingeEngine.ISpineCharacterProvider
	{
		/// <summary>
		/// Lets a hinge fetch a character without depending on the whole engine.
		/// </summary>
		public interface ISpineCharacterProvider
		{
			SpineCharacterWrapper GetUnusedCharacter();
		}

		public RotatingHingeBehaviour rotatingHingePrefab;
		public RotatingHingeWithKeyBehaviour goldenRotatingHingePrefab;

		private readonly List<SpineCharacterWrapper> _unusedSpineCharacterList = new List<SpineCharacterWrapper>();
		private SpineCharacterWrapper _spineCharacterPrefab;
		/// <summary>
		/// Unscaled time of the last result sound, used to throttle these sounds.
		/// </summary>
		private float _timeOfLastRotationResultSound;
		
		public void SetupWithSpineCharacter(SpineCharacterWrapper character)
		{
			_spineCharacterPrefab = character;
			// The prefab is deactivated so it stays hidden; clones of it start inactive, so
			// GetUnusedCharacter activates them.
			_spineCharacterPrefab.gameObject.SetActive(false);
		}
		
		public void Create(RotatingHingeData hinge)
		{
			BubbleBehaviour bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(hinge.connectedBubble);
			
			// Golden hinges use the keyed prefab; both spawn at the bubble's position as children
			// of the engine.
			RotatingHingeBehaviour rotatingHingeBehaviour = !hinge.isGolden?
				Instantiate(rotatingHingePrefab, bubbleBehaviour.transform.position,
				Quaternion.identity, transform) :
				Instantiate(goldenRotatingHingePrefab, bubbleBehaviour.transform.position,
				Quaternion.identity, transform);
			rotatingHingeBehaviour.ConnectRigidbody2D(hinge.degreesPerRotation, bubbleBehaviour.rigidbody2DHere);
			
			AttachBehaviourToData<RotatingHingeBehaviour, RotatingHingeData>(hinge, rotatingHingeBehaviour);
			rotatingHingeBehaviour.SetupWithCharacterProvider(this);

			hinge.PhysicsCullingInfo.Configure(rotatingHingeBehaviour, bubbleBehaviour.transform.position.y);
			
			rotatingHingeBehaviour.rotationResultSignal.AddListener(HandleRotationResult);
		}

		public void Destroy(RotatingHingeData hinge)
		{
			RotatingHingeBehaviour hingeBehaviour = GetBehaviourFromData<RotatingHingeBehaviour>(hinge);

			hingeBehaviour.rotationResultSignal.RemoveListener(HandleRotationResult);
			
			// Removal runs as a coroutine on the engine, because the hinge's own coroutines are
			// stopped inside it.
			StartCoroutine(DestroyRoutine(hingeBehaviour));
		}

		/// <summary>
		/// Stops the hinge's rotation and detaches the joint, then drops the character 5 units over
		/// 3 seconds while the parachute animation plays. The opening sound plays 0.05 s in, and
		/// 40% of the time an extra sound follows 0.1 s later. The character returns to the pool
		/// only after the tween completes.
		/// </summary>
		private IEnumerator DestroyRoutine(RotatingHingeBehaviour hingeBehaviour)
		{
			hingeBehaviour.StopAllCoroutines();
			hingeBehaviour.Disconnect();

			hingeBehaviour.characterBehaviour.PlayParachuteAnimation();

			var sequence = TweenFactory.GameplaySequence();
			sequence.Append(hingeBehaviour.characterBehaviour.transform.DOLocalMoveY(-5f, 3f).SetRelative().SetEase(Ease.Linear));
			yield return new WaitForSeconds(0.05f);
			AudioEngine.Instance.PlaySFX(fenlevio.Sounds.Gameplay.RotatingHinge.PARACHUTE_OPENING, false, 0, 1f, 0.7f);

			// Sometimes play an extra sound after a short delay
			if (Random.value < 0.4f)
			{
				yield return new WaitForSeconds(0.1f);
				AudioEngine.Instance.PlaySFX(fenlevio.Sounds.Gameplay.RotatingHinge.EXTRA, false, 0, Random.Range(0.7f, 0.9f), 0.4f);
			}

			yield return sequence.WaitForCompletion();

			hingeBehaviour.DeactivateGameObject();
			UnuseSpineCharacter(hingeBehaviour.characterBehaviour.UnsetSpineCharacter());
		}

		public Vector2 GetHingePosition(RotatingHingeData hinge)
		{
			RotatingHingeBehaviour hingeBehaviour = GetBehaviourFromData<RotatingHingeBehaviour>(hinge);
			return hingeBehaviour.transform.position;
		}

		/// <summary>
		/// Rotates only when the hinged node is on screen, and returns whether it did. The flood
		/// fill collects the connected solid structure, and its size sets the torque.
		/// </summary>
		public bool RotateHinge(RotatingHingeData hingeData)
		{
			bool isRotating = false;
			
			SolidStructureFloodFill fillStructures = new SolidStructureFloodFill();
			HashSet<GridNodeData> fill = new HashSet<GridNodeData>();
			
		    RotatingHingeBehaviour hinge = GetBehaviourFromData<RotatingHingeBehaviour>(hingeData);
			GridNodeData rotatingGridNode = hinge.data.connectedBubble.GridNodeData;

			if(rotatingGridNode.isOnScreen)
			{

				fillStructures.FillFrom(rotatingGridNode, fill);
				float torque = GetTorqueForce(rotatingGridNode, fill);
				hinge.Rotate(torque);
				isRotating = true;
			}

			return isRotating;
		}

		public void SetRotatingHingeAppearanceActive(RotatingHingeData hingeData, bool isActive)
		{
			RotatingHingeBehaviour hinge = GetBehaviourFromData<RotatingHingeBehaviour>(hingeData);
			hinge.SetAppearanceActive(isActive);
		}

		/// <summary>
		/// Reuses the most recently pooled character, taking it from the end of the list so nothing
		/// shifts. When the pool is empty, it clones the prefab instead.
		/// </summary>
		public SpineCharacterWrapper GetUnusedCharacter()
		{
			SpineCharacterWrapper spineCharacterWrapper;
			if (_unusedSpineCharacterList.Count > 0)
			{
				int index = _unusedSpineCharacterList.Count - 1;
				spineCharacterWrapper = _unusedSpineCharacterList[index];
				_unusedSpineCharacterList.RemoveAt(index);
			}
			else
			{
				spineCharacterWrapper = Instantiate(_spineCharacterPrefab, transform);
			}
			spineCharacterWrapper.gameObject.SetActive(true);
			return spineCharacterWrapper;
		}

		private void UnuseSpineCharacter(SpineCharacterWrapper character)
		{
			character.gameObject.SetActive(false);
			_unusedSpineCharacterList.Add(character);
		}
		
		/// <summary>
		/// Torque is 1000 until the weight exceeds 20; the weight is the number of other nodes in
		/// the structure times the hinged bubble's mass. Above that, torque is 12 * weight + 750,
		/// so 30 nodes of mass 1 give 1110. The method removes the hinged node from the caller's
		/// set.
		/// </summary>
		private static float GetTorqueForce(GridNodeData rotatingGridNode, HashSet<GridNodeData> fill)
		{
			// removing rotation node itself from count
			fill.Remove(rotatingGridNode);
			
			GridNodeBehaviour gridNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour>(rotatingGridNode);
			float bubbleMass = gridNodeBehaviour.rigidbody2DHere.mass;
			float bubbleWeights = fill.Count * bubbleMass;

			float torqueForce = 1000f;
			if(bubbleWeights > 20)
			{
				torqueForce = 12 * bubbleWeights + 750;
			}

			return torqueForce;
		}

		private void HandleRotationResult(RotatingHingeBehaviour.RotationResult result)
		{
			const float buffer = 1f;
			var now = Time.unscaledTime;

			// At most one result sound plays per second of unscaled time, so many hinges finishing
			// together make a single sound; a success picks a random variation.
			bool shouldPlaySound = now - _timeOfLastRotationResultSound > buffer;
			if (shouldPlaySound)
			{
				_timeOfLastRotationResultSound = now;
				switch (result)
				{
					case RotatingHingeBehaviour.RotationResult.Success:
						AudioEngine.Instance.PlaySFX(fenlevio.Sounds.Gameplay.RotatingHinge.SUCCESS, false, Random.Range(0, fenlevio.Sounds.Gameplay.RotatingHinge.SUCCESS_VARIATIONS), Random.Range(0.7f, 0.9f), 0.2f);
						break;
					case RotatingHingeBehaviour.RotationResult.Fail:
						AudioEngine.Instance.PlaySFX(fenlevio.Sounds.Gameplay.RotatingHinge.FAIL, false, 0, Random.Range(0.7f, 0.9f), 0.2f);
						break;
				}
			}
		}
	}
}
