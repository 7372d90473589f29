/*
 * Scene root with inspector references for the screen list's UI camera, buttons, layout group and
 * prefabs.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;
using fenlevio.application;
using fenlevio.gameplay;

namespace fenlevio.listofscreens
{
	public class ListOfScreensRoot : SceneRoot
	{
		public Camera uiCamera;

		public Button closeButton;
		public Button screenShotAllButton;

		public VerticalLayoutGroup content;
		public Button buttonPrefab;
		public Text labelPrefab;
	}
}
