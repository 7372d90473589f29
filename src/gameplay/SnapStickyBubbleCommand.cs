namespace fenlevio.gameplay
{
	/// <summary>
	/// A sticky bubble and a grid node touched: both stay in the grid from now on (a falling one
	/// is caught) and are linked as neighbours with joints.
	/// </summary>
	public class SnapStickyBubbleCommand : BaseNoAllocCommand
	{
		[Inject] protected IGridNodeEngine _gridNodeEngine;
		[Inject] protected GameplayStateModel _gameplayStateModel;

		public void Execute(GridNodeData stickyNode, GridNodeData otherNode)
		{
			CatchNode(stickyNode);
			CatchNode(otherNode);

			stickyNode.adjacentNodes.Add(otherNode);
			otherNode.adjacentNodes.Add(stickyNode);
			_gridNodeEngine.ConnectNodes(stickyNode, otherNode);

			_gameplayStateModel.isDirty = true;
		}

		/// <summary>
		/// A dropped node is back in the grid; a falling bubble stops its falling timeout.
		/// </summary>
		private static void CatchNode(GridNodeData node)
		{
			node.isDropped = false;
			var bubble = node.BubbleData;
			if (bubble != null && bubble.state == BubbleState.Falling)
			{
				bubble.state = BubbleState.Grid;
				bubble.IsFalling = false;
			}
		}
	}
}
