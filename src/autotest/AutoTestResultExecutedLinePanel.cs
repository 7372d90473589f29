/*
 * Component holding the text and rect transform for one executed line.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.autotest
{
	public class AutoTestResultExecutedLinePanel : MonoBehaviour
	{
		public Text lineText;
		public RectTransform rectTransform;
	}
}
