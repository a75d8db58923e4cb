namespace StartPage.ViewModels
{
	/// <summary>
	/// A page that lists the connections.
	/// </summary>
	internal interface IConnectionPage
	{
	}
}
