/*
 * A city progress transaction that raises the upgrade tier of the factory at a node path by one.
 */
using fenlevio.application;
using UnityEngine;


namespace fenlevio.city {
	public class UpgradeFactoryTransaction : BaseCityProgressTransaction {

		private readonly NodePath _nodePath;

		public UpgradeFactoryTransaction(NodePath nodePath) {
			_nodePath = nodePath;
		}

		override public void Execute(CityProgress progress) {
			var buildingProgress = progress.GetWritableBuildingProgress(_nodePath);
			// Throws UnityException when the node has no building progress or no factory, so the
			// tier is not touched in that case.
			if(buildingProgress == null || buildingProgress.factoryProgress == null) {
				throw new UnityException("There is no factory at " + _nodePath + "! Can't upgrade.");
			}
			buildingProgress.factoryProgress.upgradeTierIndex++;
		}

		/// <summary>
		/// Taken from the node path's city field.
		/// </summary>
		override public int CityIndex {
			get {
				return _nodePath.city;
			}
		}
	}
	
}
