/*
 * Component referencing one test result panel's details button, level, message and status labels,
 * success and error colors, side image, details canvas group, layout element and executed-line
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.gameplay;
using fenlevio.foundation;

namespace fenlevio.autotest
{
	public class AutoTestResultPanelBehaviour : MonoBehaviour
	{
		public Button detailsButton;
		public Color successColor;
		public Color errorColor;
		public Text levelName;
		public Text message;
		public Text status;
		public AutoTestResultExecutedLinePanel executedLinePrefab;
		public CanvasGroup detailsCanvasGroup;
		public Image sideColorImage;
		public LayoutElement corespondingLayoutElement;
	}
}
