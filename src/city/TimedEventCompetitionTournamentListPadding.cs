/*
 * Empty spacer cell placed at the top and bottom of the tournament list, with its height read from
 * its RectTransform.
 */
using Tacticsoft;
using UnityEngine;

namespace fenlevio.city
{
    public class TimedEventCompetitionTournamentListPadding : TableViewCell
    {
        public RectTransform rectTransform;

        public override string reuseIdentifier
        {
            get { return "TimedEventCompetitionTournamentListPadding"; }
        }

        public float GetHeight()
        {
            return rectTransform.rect.height;
        }
    }
}
