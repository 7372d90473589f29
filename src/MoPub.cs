/*
 * Ad position and location-awareness options as plain enums, with no attached logic.
 */
using UnityEngine;

public enum MoPubAdPosition
{
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
};

public enum MoPubLocationAwareness {
	TRUNCATED,
	DISABLED,
	NORMAL
};
