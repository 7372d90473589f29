/*
 * Coroutine command that locks input and focuses and zooms the city on the average center of the
 * given level node bounds. It then plays the city's cloud reveal up to the given main-branch
 * level. Input is unlocked only after both waits finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class PlayRevealCloudsAnimationCommand : BaseAsyncCommand
	{
		[Inject] protected ICityEngine _cityEngine;
		[Inject] protected IBlockInputEngine _blockInputEngine;
		[Inject] protected CityModel _cityModel;

		public Coroutine ExecuteAsync(int untilMainBranchLevel, List<NodePath> nodePathsToReveal)
		{
			return StartCoroutine(Run(untilMainBranchLevel, nodePathsToReveal));
		}

		private IEnumerator Run(int untilMainBranchLevel, List<NodePath> nodePathsToReveal)
		{
			var blockToken = _blockInputEngine.LockInput("RevealClouds");

			var centerPosition = GetCenterOfNodePaths(nodePathsToReveal);
			yield return _cityEngine.FocusAndZoomOnPosition(centerPosition, 0f, 1.5f);

			yield return _cityEngine.PlayRevealCloudsAnimation(untilMainBranchLevel);

			_blockInputEngine.UnlockInput(blockToken);
		}

		private Vector3 GetCenterOfNodePaths(List<NodePath> nodePathsToReveal)
		{
			var center = Vector3.zero;
			// An empty list leaves the center at the origin and avoids a division by zero. For
			// example, centers (0,0,0) and (4,0,2) average to (2,0,1).
			if (nodePathsToReveal.Count > 0)
			{
				for (var i = 0; i < nodePathsToReveal.Count; i++)
					center += _cityEngine.GetLevelNodeBounds(nodePathsToReveal[i]).center;
				center /= nodePathsToReveal.Count;
			}

			return center;
		}
	}
}
