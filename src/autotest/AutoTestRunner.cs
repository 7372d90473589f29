/*
 * Empty component type, referenced as a prefab by AutoTestCityBehaviour.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio;

namespace fenlevio.autotest
{
	public class AutoTestRunner : MonoBehaviour
	{
	}
}
