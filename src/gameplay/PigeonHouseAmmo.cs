namespace fenlevio.gameplay
{
	/// <summary>
	/// Ammo that a pigeon house can supply.
	/// </summary>
	public enum PigeonHouseAmmo
	{
		Hinge,
		Shell
	}
}
