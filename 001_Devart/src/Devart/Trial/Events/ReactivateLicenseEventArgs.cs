using System;
using Devart.Shell;

namespace Devart.Trial.Events
{
	/// <summary>
	/// Event args carrying a product and its activation key.
	/// </summary>
	public class ReactivateLicenseEventArgs : EventArgs
	{
		/// <summary>
		/// Both fields are set only in the constructor, so the args are read-only to handlers.
		/// </summary>
		private IProductInfo product;
		private string activationKey;

		#region Constructors
	
		/// <summary>
		/// Initializes a new instance of the ReactivateLicenseEventArgs class.
		/// </summary>
		/// <param name="product">Product info of application product for activation.</param>
		/// <param name="key">Activation key.</param>
		public ReactivateLicenseEventArgs(IProductInfo product, string key)
		{
			// Values are stored as given, and null is accepted for either argument.
			Product = product;
			ActivationKey = key;
		}
		
		#endregion
		
		#region Properties

		/// <summary>
		/// Gets the product info of application product.
		/// </summary>
		public IProductInfo Product
		{
			get { return product; }
			private set { product = value; }
		}
		
		/// <summary>
		/// Gets the activation key.
		/// </summary>
		public string ActivationKey
		{
			get { return activationKey; }
			private set { activationKey = value; }
		}
		
		#endregion
	}
	
}
