/*
 * Makes a grid node's rigidbody float upward without letting it rise past the screen top. Setup
 * must run before either update, because it stores the screen top and the node's rigidbody and
 * radius. FixedUpdate applies lift or a damped bounce on each physics step. ManualUpdate is called
 * from outside and raises SparkleSignal at random intervals while the body is simulated.
 */
using System;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
	public class AntiGravityAddOnBehaviour : DataBehaviour<AntiGravityAddOnData>
	{
		private const float SPARKLE_COOLDOWN_MAX = 3.0f;
		
		public void Setup(Transform screenTop, GridNodeBehaviour gridNode)
		{
			_screenTop = screenTop;
			_targetRigidbody2D = gridNode.rigidbody2DHere;
			_gridNodeRadius = gridNode.GetCollisionRadius();
			// Starting at a random point in 0–3 s spreads out the first sparkle of each add-on.
			_sparkleCooldown = UnityEngine.Random.value * SPARKLE_COOLDOWN_MAX;

			{
				Color32[] colors = new Color32[4];
				for (int index = 0; index < colors.Length; index++) {
					ref Color32 color = ref colors[index];
					// Each of the four entries gets a random red channel in 0–253, with the other
					// channels left at zero; Unity needs exactly one colour per mesh vertex.
					color = new Color32() { r = (byte)(UnityEngine.Random.value  * 254) };
				}
				geometry.mesh.colors32 = colors;
			}
		}

		public void ManualUpdate()
		{
			if (_targetRigidbody2D.simulated) {
				_sparkleCooldown -= Time.deltaTime;
				if (_sparkleCooldown < 0) {
					SparkleSignal.Dispatch(transform.position);
					_sparkleCooldown = UnityEngine.Random.value * SPARKLE_COOLDOWN_MAX;
				}
			}
		}
		
		void FixedUpdate()
		{
			if(_targetRigidbody2D && _targetRigidbody2D.simulated)
			{
				Vector2 position = _targetRigidbody2D.position;
				if (position.y < _screenTop.position.y) {
					// Set once the body has been below the top and never cleared, so no bounce
					// happens before that.
					_keepBelowScreenTop = true;
				}

				Vector2 speed = _targetRigidbody2D.velocity;
				if (_keepBelowScreenTop && position.y >= _screenTop.position.y - _gridNodeRadius && speed.y > 0) {
					// Reverses upward speed at half strength once the node's edge reaches the top;
					// for example, 4 becomes -2.
					speed.y = - speed.y * 0.5f;
					_targetRigidbody2D.velocity = speed;
				}
				else if (!data.isDropped) {
					_targetRigidbody2D.AddForce(Vector2.up * data.lift, ForceMode2D.Force);
				}
			}
		}
		
		public void UpdateColor(BubbleColor color)
		{
			UpdateColorSignal.Dispatch(color, this);
		}
		
		public Signal<Vector3> SparkleSignal = new Signal<Vector3>();
		public Signal<BubbleColor, AntiGravityAddOnBehaviour> UpdateColorSignal = new Signal<BubbleColor, AntiGravityAddOnBehaviour>();
		
		public MeshFilter geometry;
		public MeshRenderer appearance;
		private Rigidbody2D _targetRigidbody2D;

		private Transform _screenTop;
		private bool _keepBelowScreenTop;
		
		private float _gridNodeRadius;

		private float _sparkleCooldown;
	}
}
