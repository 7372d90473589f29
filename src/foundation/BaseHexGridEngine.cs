namespace fenlevio.foundation
{
	/// <summary>
	/// An engine loaded into a level that places its objects on the level's hex grid.
	/// </summary>
	public class BaseHexGridEngine : BaseEngine
	{
		protected HexGrid _hexGrid;

		public void SetHexGrid(HexGrid hexGrid)
		{
			_hexGrid = hexGrid;
		}
	}
}
