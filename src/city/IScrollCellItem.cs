/*
 * A cell in a scroll list, keyed by a string Id, that shows one IItemData item, tracks whether it
 * is selected, and raises a signal with a string payload when its button is pressed.
 */
using UnityEngine;
using Alsanor.Signals;

namespace fenlevio.city
{
    public interface IScrollCellItem<TData> where TData : IItemData
    {
        string Id { get; }

        bool IsSelected { get; set; }

        void ShowData(TData itemData);

        void Refresh();
            
        Signal<string> onButtonPressedSignal { get; }

        RectTransform rectTransform { get; }
    }
}
