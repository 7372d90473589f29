/*
 * Scene root holding injected content and signal services, and references to the test and close
 * buttons, a result container and a result panel prefab.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.autotest
{
	public class AutoTestDialogRoot : SceneRoot
	{
		[Inject] protected ContentService _contentService;
		[Inject] protected ApplicationSignals _applicationSignals;

		public Button autoTestButton;
		public Button closeButton;
		public GameObject resultContent;
		public AutoTestResultPanelBehaviour resultPanelPrefab;
	}
}
