namespace Trial
{
	#region

	using Devart.SytaTor.Core.Trial;
	using Devart.SytaTor.Trial;
	using Devart.Shell;

	#endregion

	/// <summary>
	/// Activates and deactivates the product.
	/// </summary>
	internal class TrialActivation : IActivationCommands
	{
		/// <summary>
		/// Activates the specified product.
		/// </summary>
		/// <param name="product">The product information.</param>
		public void Activate(IProductInfo product)
		{
			// A new command is created for each call, and false is always passed as the second
			// argument.
			new ActivateCommand().Execute(product, false);
		}

		/// <summary>
		/// Deactivates the specified product.
		/// </summary>
		/// <param name="product">The product information.</param>
		public void Deactivate(IProductInfo product)
		{
			// Deactivation takes only the product, with no extra flag.
			new DeactivateCommand().Execute(product);
		}
	}
}
