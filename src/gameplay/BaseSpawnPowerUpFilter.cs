/*
 * Narrows a list of candidate bubbles: GetFilterResult runs Execute, which keeps, in input order,
 * each bubble that the subclass's Filter accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace fenlevio.gameplay
{
    public abstract class BaseSpawnPowerUpFilter
    {
        private bool _isPreventingEmptyResult = true;

        /// <summary>
        /// Write-only switch for subclasses; setting it to false lets Execute return an empty list.
        /// </summary>
        protected bool IsPreventingEmptyResult
        {
            set { _isPreventingEmptyResult = value; }
        }

        public List<BubbleData> GetFilterResult(List<BubbleData> bubbles)
        {
            return Execute(bubbles);
        }

        protected virtual List<BubbleData> Execute(List<BubbleData> bubbles)
        {
            List<BubbleData> bubbleDataList = new List<BubbleData>(bubbles.Count);
            foreach (var bubbleData in bubbles)
            {
                if (Filter(bubbleData))
                {
                    bubbleDataList.Add(bubbleData);
                }
            }

            // When nothing passes and empty results are prevented (the default), the input list
            // itself is returned rather than a copy, so a caller that changes the result changes
            // the input; e.g. 3 bubbles that are all rejected come back as those same 3.
            if (_isPreventingEmptyResult && bubbleDataList.Count == 0)
            {
                bubbleDataList = bubbles;
            }

            return bubbleDataList;
        }

        protected abstract bool Filter(BubbleData bubbleData);
    }
}
