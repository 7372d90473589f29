/*
 * Tags a building element with its type; SelectionBase makes scene clicks select this object.
 */
using UnityEngine;

namespace fenlevio.city {
[SelectionBase ()]
public class BuildingElementGizmo : MonoBehaviour
{
	public BuildingElementType type;
}
}
