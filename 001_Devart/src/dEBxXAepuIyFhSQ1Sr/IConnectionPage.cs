namespace dEBxXAepuIyFhSQ1Sr
{
	/// <summary>
	/// A page that lists the connections.
	/// </summary>
	internal interface IConnectionPage
	{
	}
}
