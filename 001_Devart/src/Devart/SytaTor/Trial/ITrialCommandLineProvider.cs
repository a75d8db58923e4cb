namespace Devart.SytaTor.Trial
{
	/// <summary>
	/// Marks a command-line provider that works on the product's licence.
	/// </summary>
	public interface ITrialCommandLineProvider
	{
	}
}
