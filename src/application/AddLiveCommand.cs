/*
 * Adds one life to the user's lives model, but only while the count is below the configured
 * maximum for that model.
 */
using System;
using fenlevio.foundation;

namespace fenlevio.application
{

public class AddLiveCommand : BaseChangeLivesCommand
{
    [Inject]
    public ConfigService _configService { private get; set; }

    protected override void ChangeLives (LivesModel livesModel, DateTime now)
    {
        LivesConfig livesConfig = _configService.GetConfig<LivesConfig>();

        // At the maximum nothing changes, so the base class skips saving.
        if (livesModel.lives < livesConfig.GetLivesMax(livesModel))
        {
            livesModel.lives++;
        }
    }
}
}
