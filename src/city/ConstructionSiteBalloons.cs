/*
 * Sways a set of balloon sprites around their starting local poses. Once released, it lets them
 * rise, drift sideways and fade, then destroys their object.
 */
using UnityEngine;

namespace fenlevio.city {
public class ConstructionSiteBalloons : MonoBehaviour
{
	public float speed = 2f;
	public float amplitude = 4f;
	public float offset = 1f;
	public float trailingRotationOffset = 0.5f;

	public SpriteRenderer [] balloons;

	Vector3 [] initialPositions;
	Quaternion [] initialRotations;

	/// <summary>
	/// Start poses are read again on every enable, taken from wherever the balloons are at that
	/// moment.
	/// </summary>
	void OnEnable()
	{
		var initialPositionsLength = balloons.Length;
		initialPositions = new Vector3[initialPositionsLength];
		initialRotations = new Quaternion[initialPositionsLength];
		for(int i = 0; i < balloons.Length; i++) {
			var balloon = balloons[i];

			initialPositions[i] = balloon.transform.localPosition;
			initialRotations[i] = balloon.transform.localRotation;
		}
	}

	bool _isReleased = false;

	float _releaseTime = 0;
	Vector3 _releaseOffset = Vector3.zero;
	Color _releaseColor = Color.white;

	void Update()
	{
		if(_isReleased) {
			_releaseTime += Time.deltaTime;
			// Alpha stays 1 for 3 s after release, then falls linearly to 0 at 4 s; e.g. 3.5 s
			// gives 0.5.
			_releaseColor.a = _releaseTime <= 3f ? 1f : 1f - Mathf.Min(1f, _releaseTime - 3f);
			// The rise rate grows with the time since release, so the balloons speed up as they
			// float away.
			_releaseOffset.y += _releaseTime * Time.deltaTime;
		}

		for(int i = 0; i < balloons.Length; i++) {
			var balloon = balloons[i];

			// Shifting each balloon's phase by i * offset keeps the balloons from swinging in
			// step.
			var angle = Time.time * speed + i * offset;
			
			var rot = Quaternion.AngleAxis(Mathf.Sin(angle) * amplitude, Vector3.forward);
			var trailingRot = Quaternion.AngleAxis(Mathf.Sin(angle - trailingRotationOffset) * amplitude * 0.5f, Vector3.forward);

			// The start offset is rotated by the sway, then the rise is added along with a
			// sideways drift that grows with release time along the swayed right axis.
			balloon.transform.localPosition = rot * initialPositions[i] + _releaseOffset + (rot * Vector3.right * _releaseTime);
			balloon.transform.localRotation = trailingRot * initialRotations[i];
			balloons[i].color = _releaseColor;
		}

		// Past 4 s the balloons are fully transparent, so the object is destroyed.
		if(_releaseTime > 4f) {
			Destroy(gameObject);
		}
	}

	public void ReleaseBalloons()
	{
		_isReleased = true;

		// Detaching while keeping the world pose leaves the balloons in place even if their former
		// parent moves or is removed.
		transform.SetParent(null, true);
	}
}
}
