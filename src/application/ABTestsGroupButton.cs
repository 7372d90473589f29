/*
 * Unity component that only exposes a title and a description Text reference.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ABTestsGroupButton : MonoBehaviour
	{
		public Text titleLabel;
		public Text descriptionLabel;
	}
}
