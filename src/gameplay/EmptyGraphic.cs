using UnityEngine.UI;

namespace fenlevio.gameplay
{
	/// <summary>
	/// An invisible UI graphic: it draws nothing but still catches raycasts, so it blocks clicks
	/// while enabled.
	/// </summary>
	public class EmptyGraphic : Graphic
	{
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
		}
	}
}
