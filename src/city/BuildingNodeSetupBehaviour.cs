/*
 * Editor-placed data for one building node; BuildingNodeButtonBuilder reads its renderer, sprite
 * and gizmos, then destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace fenlevio.city {
[SelectionBase()]
[ExecuteInEditMode()]
public class BuildingNodeSetupBehaviour : MonoBehaviour
{
	public string branchName;
	public int level = 0;
	public SpriteRenderer buildingRenderer;
	public Sprite usedBuildingSprite;
	public List<BuildingElementGizmo> gizmos = new List<BuildingElementGizmo>();
}
}
