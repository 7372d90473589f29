/*
 * Builds and drives the physics chains of a segmented connection. Connect samples a curve through
 * two bodies and a middle point, then instantiates link bodies between them, and a subclass joins
 * each pair of neighbours. Each call adds another strand. Culling switches joints and inner links
 * between physics states. When not culled, LateUpdate lets the subclass refresh its points and
 * redraw. Culling and destroying skip the two end bodies, which are the ones passed in.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public abstract class SegmentedConnectionBehaviour<TBehaviour, TData> : DataBehaviour<TData>, ICullableBehaviour
		where TBehaviour : MonoBehaviour
		where TData : SegmentedConnectionData<TBehaviour, TData>
	{
		[Header("Set in prefab")]
		public Rigidbody2D LinkPrefab;
		
		protected readonly List<SegmentedConnectionStrand> strands = new List<SegmentedConnectionStrand>();
		protected bool _isCulled;
		protected bool _hasValidJoints;
		protected abstract float SegmentLength { get; }

		public void Connect(Rigidbody2D first, Rigidbody2D second, Vector3 middlePoint, float desiredLengthRatio = 0)
		{
			var firstPosition  = first.transform.position;
			var secondPosition = second.transform.position;
			// The curve passes through the first body at t=0, the middle point at t=0.5 and the
			// second body at t=1.
			var controlPoints = new[] {(Vector2) firstPosition, (Vector2) middlePoint, (Vector2) secondPosition};
			var times         = new[] {0.0f, 0.5f, 1.0f};
			var interpolator  = new HermiteInterpolator(controlPoints, times, 0.02f);
			// Needs at least two points. The first and last points go unused, because those slots
			// hold the given bodies. For example, 5 points give 3 new links and 4 joints.
			var positions     = interpolator.Interpolate(SegmentLength);
			var l             = positions.Count;
			
			var strand = new SegmentedConnectionStrand();
			strand.links    = new Rigidbody2D[l];
			strand.links[0] = first;
			strand.links[l - 1] = second;
			
			for (int i = 1; i < l - 1; i++)
			{
				var link = Instantiate(LinkPrefab);
				link.transform.SetParent(transform);
				link.transform.position = positions[i];
				link.gameObject.SetActive(true);
				strand.links[i] = link;
			}

			strand.joints = new Joint2D[l - 1];
			// The first joint sits on links[1] and connects back to the first body. The loop then
			// joins each inner link to the next, ending at the second body. With exactly two
			// points, the single joint sits on the second body.
			var firstLink = strand.links[1];
			strand.joints[0] = SetupJoint(firstLink, first, desiredLengthRatio);

			for (int i = 1; i < l - 1; i++)
			{ 
				var link = strand.links[i];
				var nextLink = strand.links[i + 1];
				strand.joints[i] = SetupJoint(link, nextLink, desiredLengthRatio);
			}

			strands.Add(strand);

			// Graphics are set up again after every strand. Setting _hasValidJoints lets
			// LateUpdate start calling RefreshPoints.
			SetUpGraphics();
			_hasValidJoints = true;
		}

		/// <summary>
		/// Culled and not simulated means joints are off and inner links are unsimulated, kinematic
		/// and asleep. Culled but simulated keeps joints on, with links simulated yet kinematic and
		/// asleep. Not culled means joints are on and links are dynamic and awake, whatever
		/// isSimulated says.
		/// </summary>
		void SetIsCulled(bool isCulled, bool isSimulated)
		{
			foreach (var strand in strands)
			{
				foreach (var joint in strand.joints)
				{
					joint.enabled = !isCulled || isSimulated;
				}

				for (int i = 1; i < strand.links.Length - 1; i++)
				{
					var link = strand.links[i];
					if (isCulled) {
						link.simulated = isSimulated;
						link.bodyType  = RigidbodyType2D.Kinematic;
						link.Sleep();
					} else {
						link.simulated = true;
						link.bodyType  = RigidbodyType2D.Dynamic;
						link.WakeUp();
					}
				}
			}

			_isCulled = isCulled;
		}

		/// <summary>
		/// Destroys every joint and each inner link's game object, leaving the end bodies
		/// untouched.
		/// </summary>
		protected void DestroyStrands()
		{
			foreach (var strand in strands)
			{
				foreach (var joint in strand.joints)
				{
					Destroy(joint);
				}

				int l = strand.links.Length;
				for (int i = 1; i < l - 1; i++)
				{
					var link = strand.links[i];
					Destroy(link.gameObject);
				}

				_hasValidJoints = false;
			}
		}

		protected abstract Joint2D SetupJoint(Rigidbody2D element, Rigidbody2D connected, float lengthRatio);
		protected abstract void SetUpGraphics();

		protected abstract void RefreshPoints();

		protected abstract void Redraw();

		/// <summary>
		/// A culled connection skips both steps. Otherwise RefreshPoints runs only while joints
		/// exist, and Redraw runs every frame.
		/// </summary>
		void LateUpdate()
		{
			if (_isCulled) {
				return;
			}
			
			if (_hasValidJoints) {
				RefreshPoints();
			}
			Redraw();
		}
		#region ICullableBehaviour

		public void SetNotSimulated()
		{
			SetIsCulled(true, false);
		}

		/// <summary>
		/// Culled but still simulated: joints stay enabled, while links are kinematic and asleep.
		/// </summary>
		public void SetStaticSimulated()
		{
			SetIsCulled(true, true);
		}

		public void SetFullSimulated()
		{
			SetIsCulled(false, true);
		}

		#endregion

		public abstract Coroutine PlayDisconnectAnimation();
	}
}
