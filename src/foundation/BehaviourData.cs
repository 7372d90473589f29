using UnityEngine;

namespace fenlevio.foundation
{
	/// <summary>
	/// Plain data that knows the behaviour showing it; BaseEngine links the two.
	/// </summary>
	public class BehaviourData<TB> : IBehaviourData<TB> where TB : MonoBehaviour
	{
		public TB Behaviour { get; set; }

		public TB GetBehaviour()
		{
			return Behaviour;
		}
	}

	public static class BehaviourDataExtensions
	{
		/// <summary>
		/// The behaviour linked to data, as BaseEngine.GetBehaviourFromData.
		/// </summary>
		public static TB GetBehaviourFromData<TB>(this BehaviourData<TB> data) where TB : MonoBehaviour
		{
			return BaseEngine.GetBehaviourFromData(data);
		}
	}
}
