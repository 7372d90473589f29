/*
 * Draws a resource fill bar split into upgrade tiers. Setup runs once per instance: it turns the
 * capacity list into fractions of the last capacity and places separators at those points.
 * SetUpgradeTier shrinks the locked-capacity overlay to the part beyond the current tier.
 * SetProgress scales the fill, capped at that tier's limit, and moves the edge sprite to the
 * fill's right end. Setup must run before the other two.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace fenlevio.city {
public class ResourceProgressBar : MonoBehaviour
{
	public SpriteRenderer fillRenderer;
	public SpriteRenderer fillEdgeRenderer;
	public SpriteRenderer resourceIconRenderer;
	public SpriteRenderer upgradeButtonRenderer;
	public SpriteRenderer lockedCapacityRenderer;
	public List<SpriteRenderer> capacitySeparators;

	/// <summary>
	/// These Awake scales are the full-width scales that progress fractions multiply.
	/// </summary>
	float _fillInitialScaleX;
	float _lockedCapacityInitialScaleX;

	int _upgradeTierIndex;
	bool _isSetup = false;

	List<float> _maxProgressesForTiers;

	void Awake()
	{
		_fillInitialScaleX 		   = fillRenderer.transform.localScale.x;
		_lockedCapacityInitialScaleX = lockedCapacityRenderer.transform.localScale.x;
	}

	public void Setup(List<int> capacities)
	{
		if(_isSetup) return;
		_isSetup = true;

		_maxProgressesForTiers = new List<float>(capacities.Count);
		var capacity = capacities[capacities.Count - 1];
		for(int i = 0; i < capacities.Count; i++) {
			// For example, capacities 50, 100 and 200 give fractions 0.25, 0.5 and 1.
			_maxProgressesForTiers.Add((float)capacities[i] / (float)capacity);
		}

		var fillBounds      = fillRenderer.bounds;

		var fillMinX = fillBounds.center.x - fillBounds.extents.x;
		var fillWidth = fillBounds.size.x;

		// Each separator's x is the fill's left edge plus its width times the matching tier
		// fraction, so separator i needs a capacity i.
		for(int i = 0; i < capacitySeparators.Count; i++) {
			var separator = capacitySeparators[i];
			
			separator.transform.position = new Vector3(fillMinX + fillWidth * _maxProgressesForTiers[i], separator.transform.position.y, separator.transform.position.z);
		}
	}

	public void SetUpgradeTier(int upgradeTierIndex)
	{
		_upgradeTierIndex           = upgradeTierIndex;
		// The locked width is the share above the tier's limit; with fractions 0.25, 0.5 and 1,
		// tier 0 locks 75% and tier 2 locks none.
		var resourceCapacityRatio   = 1f - _maxProgressesForTiers[_upgradeTierIndex];

		lockedCapacityRenderer.transform.localScale = new Vector3(_lockedCapacityInitialScaleX * resourceCapacityRatio,
			lockedCapacityRenderer.transform.localScale.y,
			lockedCapacityRenderer.transform.localScale.z);
		
		if(_upgradeTierIndex == 2) {
			capacitySeparators[1].sprite = capacitySeparators[0].sprite;
		}
	}

	public void SetProgress(float progress)
	{
		// Progress is a fraction of the last capacity capped at the current tier's limit, so 0.8
		// at tier 1 shows as 0.5.
		progress = Mathf.Clamp(progress, 0f, _maxProgressesForTiers[_upgradeTierIndex]);

		fillRenderer.transform.localScale = new Vector3(_fillInitialScaleX * progress,
			fillRenderer.transform.localScale.y,
			fillRenderer.transform.localScale.z);

		fillEdgeRenderer.transform.position = new Vector3(fillRenderer.bounds.max.x,
			fillEdgeRenderer.transform.position.y,
			fillEdgeRenderer.transform.position.z);
	}
}
}
