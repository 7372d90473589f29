/*
 * Takes one life, clamped at zero; when lives were full, it first starts the regeneration timer at
 * now plus the configured interval.
 */
using System;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class UseLiveCommand : BaseChangeLivesCommand
    {
        [Inject]
        public ConfigService _configService { private get; set; }

        protected override void ChangeLives (LivesModel livesModel, DateTime now)
        {
            LivesConfig livesConfig = _configService.GetConfig<LivesConfig>();

            // The timer starts only from full: with an 1800-second interval the next life is due
            // 30 minutes after now. When lives are not full, the timer already running is kept.
            if (livesConfig.IsFull(livesModel))
            {
                livesModel.nextIncrementTime = now.AddSeconds(livesConfig.incrementTimeIntervalSeconds);
            }

            livesModel.lives--;
            livesModel.lives = Mathf.Max(0, livesModel.lives);
        }
    }
}
