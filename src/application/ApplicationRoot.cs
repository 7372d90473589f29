/*
 * Declares a scene root type that adds nothing to its SceneRoot base.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
  public class ApplicationRoot : SceneRoot
	{
  }
}
