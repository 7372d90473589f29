/*
 * Holds Unity layer names as string constants so code can refer to layers through one shared
 * spelling instead of repeating literals.
 */
using UnityEngine;

public static class Layers {
	public static readonly string DEFAULT = "Default";
	public static readonly string TRANSPARENT_FX = "TransparentFX";
	/// <summary>
	/// The first five entries spell Unity's built-in layers, including the space in this one; the
	/// names after them are project layers.
	/// </summary>
	public static readonly string IGNORE_RAYCAST = "Ignore Raycast";
	public static readonly string WATER = "Water";
	public static readonly string UI = "UI";
	public static readonly string GRID = "Grid";
	public static readonly string BUBBLES_FALLING = "BubblesFalling";
	public static readonly string PROJECTILES = "Projectiles";
	public static readonly string SCREEN_TOP = "ScreenTop";
	public static readonly string BACKGROUND_FALLING = "BackgroundFalling";
	public static readonly string BACKGROUND = "Background";
	public static readonly string INVULNERABLE_PROJECTILES = "InvulnerableProjectiles";
	public static readonly string GRID_IGNORE_PROJECTILES = "GridIgnoreProjectiles";
	public static readonly string SEGMENTED_CONNECTIONS = "SegmentedConnections";
	public static readonly string BOUNCERS = "Bouncers";
}
