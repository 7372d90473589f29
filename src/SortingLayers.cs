/// <summary>
/// Holds the project's sorting layer names as string constants, so code can refer to a named field
/// instead of repeating a literal.
/// </summary>
public static class SortingLayers 
{
	/// <summary>
	/// The fields are static readonly rather than const, so other code reads each value at run time
	/// instead of copying it in at compile time.
	/// </summary>
	public static readonly string BACKGROUND = "Background";
	public static readonly string UI_BACK = "UIBack";
	public static readonly string DEFAULT = "Default";
	public static readonly string UI = "UI";
	public static readonly string UI_FRONT = "UIFront";
	public static readonly string GAMEPLAY_CANNON = "GameplayCannon";
	public static readonly string GAMEPLAY_ELEMENT_BACK = "GameplayElementBack";
	public static readonly string GAMEPLAY_ELEMENTS = "GameplayElements";
	public static readonly string GAMEPLAY_ELEMENT_ATTACHMENTS = "GameplayElementAttachments";
	public static readonly string GAMEPLAY_ELEMENT_COVERS = "GameplayElementCovers";
	/// <summary>
	/// The identifier and its string share the spelling Attachements, unlike the Attachments
	/// spelling in the field two lines above.
	/// </summary>
	public static readonly string GAMEPLAY_ELEMENT_COVER_ATTACHEMENTS = "GameplayElementCoverAttachements";
	public static readonly string GAMEPLAY_ELEMENT_OVERLAYS = "GameplayElementOverlays";
	public static readonly string CITY_BUILDINGS = "CityBuildings";
	public static readonly string CITY_OVERLAY = "CityOverlay";
	public static readonly string FOREGROUND = "Foreground";
}
