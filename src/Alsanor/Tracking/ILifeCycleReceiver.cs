/*
 * Receives app lifecycle callbacks: awake, start, per-frame update with delta time, and pause.
 */
namespace Alsanor.Tracking
{
	public interface ILifeCycleReceiver
	{
		void Awake ();

		void Start ();

		void Update (float deltaTime);

		void OnApplicationPause (bool paused);
	}
}
