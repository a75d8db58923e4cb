using Devart.Shell;

namespace Devart.SytaTor.Core.Trial
{
	/// <summary>
	/// Activates and deactivates a product.
	/// </summary>
	public interface IActivationCommands
	{
		void Activate(IProductInfo product);

		void Deactivate(IProductInfo product);
	}
}
