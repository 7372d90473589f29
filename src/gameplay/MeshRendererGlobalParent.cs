using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// One object at the world origin that holds mesh renderers whose vertices are written in
	/// world space, so a moving parent does not move them twice. It is made on first use.
	/// </summary>
	public class MeshRendererGlobalParent : MonoBehaviour
	{
		private static MeshRendererGlobalParent _instance;

		public static MeshRendererGlobalParent Instance
		{
			get
			{
				if (_instance == null)
				{
					var gameObject = new GameObject("MeshRendererGlobalParent");
					_instance = gameObject.AddComponent<MeshRendererGlobalParent>();
				}

				return _instance;
			}
		}

		/// <summary>
		/// The child keeps its world pose; it goes away with the parent it was attached to only if
		/// that is destroyed first.
		/// </summary>
		public void Attach(Transform child)
		{
			child.SetParent(transform, false);
			child.localPosition = Vector3.zero;
			child.localRotation = Quaternion.identity;
			child.localScale = Vector3.one;
		}
	}
}
