/*
 * Command that reads the RawContentConfig from the injected ConfigService and starts the raw
 * content service with it.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class InitRawContentServiceCommand : BaseCommand
    {
        [Inject] protected ConfigService _configService;
        [Inject] protected IRawContentService _rawContentService;

        /// <summary>
        /// Both injected fields must be populated before Execute runs.
        /// </summary>
        public void Execute()
        {
            var rawContentConfig = _configService.GetConfig<RawContentConfig>();
            _rawContentService.Bootstrap(rawContentConfig);
        }
    }
}
