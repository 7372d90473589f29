/*
 * Thresholds that grade combo counts and dropped-node counts into label colours, glow and spark
 * levels for GoodShotsEffectsEngine. DROP_THRESHOLD_1 also sets the smallest drop that gets any
 * announcement.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using TMPro;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
	public static class GoodShotsEffectsHelper {
		public static int COMBO_THRESHOLD_1 = 3;
		public static int COMBO_THRESHOLD_2 = 5;
		public static int COMBO_THRESHOLD_3 = 7;

		public static int DROP_THRESHOLD_1 = 9;
		public static int DROP_THRESHOLD_2 = 14;
		public static int DROP_THRESHOLD_3 = 20;
		public static int DROP_THRESHOLD_4 = 25;
	}
}
