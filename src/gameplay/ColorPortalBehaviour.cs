/*
 * A trigger-driven color portal dispatches a signal when a bubble of a different color enters it.
 * It also builds the portal's ring visuals and fades them out. UpdateAppearance must run before
 * FadeOutAndDisable, because it creates the visuals object and finds the recolorizer that the fade
 * coroutine uses. The portal's color comes from its attached data, and a portal without data
 * ignores every collision.
 */
using UnityEngine;
using System.Collections;

using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay {
	public class ColorPortalBehaviour : DataBehaviour<ColorPortalData>, ICullableBehaviour {
		public GameObject portalPrefab;
		public SpriteRenderer appearance;
		public readonly Signal<BubbleData, BubbleColor> BubbleEnteredPortalSignal = new Signal<BubbleData, BubbleColor>();

		private PortalRecolorizer _recolorizer;
		private GameObject _portalVisuals;

		public void OnTriggerEnter2D(Collider2D other)
		{
			if (!other.gameObject.activeInHierarchy || !this.gameObject.activeInHierarchy) {
				return;}//bubble or portal is inactive
			if (data == null) {
				return;}//portal has no data
			if (other.gameObject.CompareTag(Tags.BUBBLE)) {
				var bubble = other.GetComponent<BubbleBehaviour> ();
				// A bubble that already has the portal's color produces no signal, so no recolor
				// effect plays for it.
				if (bubble.data != null && bubble.data.color != data.color) {
					BubbleEnteredPortalSignal.Dispatch (bubble.data, data.color);
				}
			}
		}
			
		public Coroutine FadeOutAndDisable() {
			return StartCoroutine(FadeOutRoutine());
		}

		private IEnumerator FadeOutRoutine() {
			// Waits for the recolorizer's turn-off animation to finish before deactivating both
			// the portal and its separately parented visuals.
			yield return _recolorizer.TurnOff();
			
			this.gameObject.SetActive(false);
			this._portalVisuals.SetActive(false);
		}

		public void UpdateAppearance()
		{
			// Swaps the scale axes so x is never smaller than y, and rotates 90 degrees so the
			// portal keeps the same footprint in its new orientation.
			if (transform.localScale.y > transform.localScale.x) {//rotation correction
				transform.localScale = new Vector3 (transform.localScale.y, transform.localScale.x, transform.localScale.z);
				transform.Rotate (Vector3.back, 90f);
			}

			var s = transform.localScale;

			// This changes only the local copy s, not the transform; for example x 4 and y 2 give
			// y = 2 + (1 - 0.5) = 2.5.
			s.y = s.y + (1 - s.y / s.x);// make sure we only occupy one band

			_portalVisuals = Object.Instantiate (portalPrefab, transform.parent);
			var visualMeshRing = _portalVisuals.GetComponent<CreateMeshRing> ();

			var newRadius = s.x/2;
			visualMeshRing.SetUp (newRadius);

			// Maps y from the range [-x, x] onto [-1, 1]. When y equals x, remap is 1 and shearVec
			// is cos(1.5π) + 1 = 1, so shear is (0, 0, -1). When remap is 0, shearVec is 0 and
			// shear is (0, 1, 0).
			var remap = MathUtils.Remap(s.y, -s.x, s.x, -1f, 1f);
			var shearVec = ((Mathf.Cos((remap*Mathf.PI / 2f) + Mathf.PI) + 1));
			var shear = new Vector3 (
				            0,
				            Mathf.Cos ((shearVec) * Mathf.PI/2),
				            Mathf.Sin (-(shearVec) * Mathf.PI/2)
			            );
	
			var shearWorld = transform.rotation * Vector3.Normalize (shear); //tranform back into world space

			var rotation = Quaternion.LookRotation (
				Vector3.Normalize (shearWorld),
				Vector3.up//looks up, that's where the bumps are
			);
			_portalVisuals.transform.rotation = rotation;
			_portalVisuals.transform.Rotate (new Vector3(0, 0, transform.rotation.eulerAngles.z));//rotate on the local x axis
			_portalVisuals.transform.position = transform.position;//get it in place

			_recolorizer = _portalVisuals.GetComponent<PortalRecolorizer> ();//get access to recolor shader

			_recolorizer.Recolor (data.color);//color the bands
			_recolorizer.SetBerryTexture (data.color);//choose berry to use
			_recolorizer.SetSize(newRadius);
		}

		#region Simulation state

		public void SetNotSimulated() { }
		public void SetStaticSimulated() { }
		public void SetFullSimulated() { }

		#endregion
	}
}
