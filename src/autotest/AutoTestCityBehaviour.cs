/*
 * Component exposing an AutoTestRunner prefab reference as a serialized field.
 */
using UnityEngine;

namespace fenlevio.autotest
{
	public class AutoTestCityBehaviour : MonoBehaviour
	{
		public AutoTestRunner autoTestRunnerPrefab;
	}
}
