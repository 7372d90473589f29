/*
 * A scene root whose only addition is a public background Image reference.
 */
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio
{
	public class LoadingScreenArtRoot : SceneRoot
	{
		public Image backgroundImage;
	}
}
