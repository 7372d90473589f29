namespace fenlevio.city
{
	public partial class ScrollView<TCellView, TItemData>
		where TCellView : UnityEngine.MonoBehaviour, IScrollCellItem<TItemData>
		where TItemData : IItemData
	{
		/// <summary>
		/// Scrolls so the first selected cell is in view; nothing happens when no cell is selected.
		/// </summary>
		public void ScrollToSelectedItem()
		{
			TCellView selected = _allCells.Find(IsSelected);
			if (selected)
			{
				ScrollToItem(selected.Id);
			}
		}
	}
}
