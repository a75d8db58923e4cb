namespace ProductActivation
{
	/// <summary>
	/// The outcome of an activation request.
	/// </summary>
	internal class ProductActivationResult
	{
		public ProductActivationResult(bool activated, string errorMessage)
		{
			Activated = activated;
			ErrorMessage = errorMessage;
		}

		public bool Activated { get; private set; }

		public string ErrorMessage { get; private set; }
	}
}
