namespace fenlevio
{
	/// <summary>
	/// Returned by IAudioEngine.PlaySFX for one playing sound; callers only keep it and hand it
	/// back to IAudioEngine.WaitForSfxToFinish. What it holds to follow the sound is the audio
	/// engine's business.
	/// </summary>
	public class PlayingSoundHandle
	{
	}
}
