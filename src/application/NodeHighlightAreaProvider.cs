/*
 * Asks the city engine for a node's screen rectangle on each call: the level-node rect when the
 * building type is None, otherwise the building-node rect for the same path.
 */
using UnityEngine;
using fenlevio.city;

namespace fenlevio.application
{
	public class NodeHighlightAreaProvider : IHighlightAreaProvider
	{
		private ICityEngine _cityEngine;
		private NodePath _levelNode;
		private BuildingType _buildingType;

		public NodeHighlightAreaProvider(ICityEngine cityEngine, NodePath levelNode, BuildingType buildingType)
		{
			_cityEngine = cityEngine;
			_levelNode = levelNode;
			_buildingType = buildingType;
		}

		public Rect CalculateRect()
		{
			return _buildingType == BuildingType.None ?
				_cityEngine.ScreenRectOfLevelNode(_levelNode) :
				_cityEngine.ScreenRectOfBuildingNode(_levelNode);
		}
	}
}
