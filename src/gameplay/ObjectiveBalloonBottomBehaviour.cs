/*
 * Gives an object a serialized reference to its ObjectiveBalloonBehaviour.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public class ObjectiveBalloonBottomBehaviour : MonoBehaviour
	{
		public ObjectiveBalloonBehaviour balloonBehaviour;	
	}
}
