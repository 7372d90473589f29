using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Helicopter hinges hold their bubble like normal hinges; when destroyed, the helicopter lets
	/// go and flies up out of the level instead of falling.
	/// </summary>
	public class HelicopterHingesEngine : BaseHexGridEngine, IHelicopterHingesEngine
	{
		public HingeBehaviour helicopterHingePrefab;
		public HingeBehaviour goldenHelicopterHingePrefab;

		/// <summary>
		/// Flight speed of a released helicopter, in units per second.
		/// </summary>
		public float releaseSpeed = 8f;

		/// <summary>
		/// How far above the level top a released helicopter flies before it is gone.
		/// </summary>
		private const float RELEASE_HEIGHT_ABOVE_LEVEL = 5f;

		private float _levelHeight;

		public void SetLevelHeight(float levelHeight)
		{
			_levelHeight = levelHeight;
		}

		public void Create(HingeData hinge)
		{
			HingeBehaviour hingeBehaviour = Instantiate(!hinge.isGolden ? helicopterHingePrefab : goldenHelicopterHingePrefab, transform);
			BubbleBehaviour bubble = GetBehaviourFromData<BubbleBehaviour>(hinge.connectedBubble);
			Rigidbody2D rb = bubble.rigidbody2DHere;
			// A bubble held by a hinge is kept from rotating.
			rb.constraints = RigidbodyConstraints2D.FreezeRotation;

			hingeBehaviour.transform.position = rb.transform.position;
			hingeBehaviour.ConnectRigidbody2D(rb);
			AttachBehaviourToData<BaseHingeBehaviour, HingeData>(hinge, hingeBehaviour);
		}

		public void Destroy(HingeData hinge)
		{
			ReleaseHelicopter(hinge, _levelHeight + RELEASE_HEIGHT_ABOVE_LEVEL);
		}

		public Vector2 GetHingePosition(HingeData hingeData)
		{
			BaseHingeBehaviour behaviour = GetBehaviourFromData<BaseHingeBehaviour>(hingeData);
			return behaviour.transform.position;
		}

		/// <summary>
		/// The helicopter lets go of its bubble and flies straight up to toHeight (in this engine's
		/// space), then disappears.
		/// </summary>
		public Coroutine ReleaseHelicopter(HingeData hingeData, float toHeight)
		{
			BaseHingeBehaviour behaviour = DetachDataBehaviour<HingeData, BaseHingeBehaviour>(hingeData);
			behaviour.Disconnect();
			return StartCoroutine(ReleaseRoutine(behaviour, toHeight));
		}

		private IEnumerator ReleaseRoutine(BaseHingeBehaviour behaviour, float toHeight)
		{
			var hingeTransform = behaviour.transform;
			float distance = Mathf.Max(toHeight - hingeTransform.localPosition.y, 0f);
			float duration = releaseSpeed > 0f ? distance / releaseSpeed : 0f;
			yield return hingeTransform.DOLocalMoveY(toHeight, duration).SetEase(Ease.InQuad).WaitForCompletion();
			behaviour.DeactivateGameObject();
		}
	}
}
