namespace Devart.SytaTor.PluginSystem
{
	/// <summary>
	/// The view of the start page.
	/// </summary>
	internal interface IStartPageControl
	{
	}
}
