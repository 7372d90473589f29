/*
 * Before leaving gameplay, detaches the camera from the level background engine, then prepares the
 * cached background so it can be reused.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class OnLeaveGameplayPrepareForReuseCommand : BaseCommand
	{
		[Inject]
		protected ILevelBackgroundEngine _levelBackgroundEngine;

		[Inject]
		protected IAssetCacheEngine _assetCacheEngine;

		public void Execute()
		{
			_levelBackgroundEngine.BindCamera(null, 0.0f);
			_assetCacheEngine.PrepareCachedBackgroundForReuse();
		}
	}
}
