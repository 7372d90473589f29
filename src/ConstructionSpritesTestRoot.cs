/*
 * An empty MonoBehaviour, so a scene object can carry this component type without any behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using fenlevio.gameplay;

namespace fenlevio
{
	public class ConstructionSpritesTestRoot : MonoBehaviour {}
}
