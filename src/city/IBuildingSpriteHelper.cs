/*
 * Helper that returns a Sprite for a building NodePath within a given CityModel.
 */
namespace fenlevio.city
{
	using UnityEngine;

	public interface IBuildingSpriteHelper : IInjectable
	{
		Sprite GetSprite(NodePath nodePath, CityModel cityModel);
	}
}
