using UnityEngine;

namespace fenlevio.foundation
{
	/// <summary>
	/// Base of the scene engines. Engines keep plain data objects (BehaviourData) and the
	/// behaviours that show them (DataBehaviour) linked both ways through the helpers below.
	/// </summary>
	public class BaseEngine : MonoBehaviour, IBaseEngine
	{
		/// <summary>
		/// The behaviour linked to data, or null when data is null or unlinked.
		/// </summary>
		public static TB GetBehaviourFromData<TB>(BehaviourData<TB> data) where TB : MonoBehaviour
		{
			return data == null ? null : data.Behaviour;
		}

		/// <summary>
		/// Links data and behaviour both ways.
		/// </summary>
		public static void AttachBehaviourToData<TB, TD>(TD data, TB behaviour)
			where TB : DataBehaviour<TD>
			where TD : BehaviourData<TB>
		{
			data.Behaviour = behaviour;
			if (behaviour != null)
			{
				behaviour.data = data;
			}
		}

		/// <summary>
		/// Unlinks data from its behaviour both ways and returns the behaviour.
		/// </summary>
		public static TB DetachDataBehaviour<TD, TB>(TD data)
			where TD : BehaviourData<TB>
			where TB : DataBehaviour<TD>
		{
			TB behaviour = data.Behaviour;
			data.Behaviour = null;
			if (behaviour != null && ReferenceEquals(behaviour.data, data))
			{
				behaviour.data = null;
			}
			return behaviour;
		}
	}
}
