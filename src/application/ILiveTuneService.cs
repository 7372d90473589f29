namespace fenlevio.application
{
	/// <summary>
	/// Quality settings tuned remotely per device, and performance recorded per app area.
	/// </summary>
	public interface ILiveTuneService
	{
		void Init();
		void MarkApplicationArea(string areaName);
	}
}
