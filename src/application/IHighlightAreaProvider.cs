/*
 * Declares one method that calculates the Rect a highlight should cover.
 */
using UnityEngine;

namespace fenlevio.application
{
    public interface IHighlightAreaProvider
    {
        Rect CalculateRect();
    }
}
