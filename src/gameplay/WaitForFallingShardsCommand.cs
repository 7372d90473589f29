/*
 * Waits, checking each frame, until no shards are active or about ten seconds of frame time have
 * passed, whichever comes first.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class WaitForFallingShardsCommand : AsyncCommand
	{
		[Inject]
		protected ShardsModel _shardsModel;

		private const float MAX_WAIT_TIME = 10;

		protected override IEnumerator Run()
		{
			for (float waitTime = 0f; _shardsModel.activeShardsCount > 0 && waitTime < MAX_WAIT_TIME; waitTime += Time.deltaTime)
			{
				yield return null;
			}
		}
	}
}
