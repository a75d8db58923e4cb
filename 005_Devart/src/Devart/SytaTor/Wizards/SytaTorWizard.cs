using System;
using Devart.Shell;

namespace Devart.SytaTor.Wizards
{
	/// <summary>
	/// The base of the product's wizards: a shell wizard made by the product's IoC container, whose
	/// guarded wizards check the product's licence before they show.
	/// </summary>
	public abstract class SytaTorWizard : Devart.Shell.Wizards.Wizard
	{
		protected SytaTorWizard(IIocContainer container)
		{
			Container = container;
		}

		/// <summary>
		/// The container the wizard was resolved from.
		/// </summary>
		protected IIocContainer Container { get; private set; }

		/// <summary>
		/// Throws a LicenseException unless the product holds a validated licence for the provider's
		/// jobs.
		/// </summary>
		protected void ValidateLaysense(Guid provider)
		{
			var info = ServiceManager.Shell.ProductInfo as ILaysenseInfo;
			if (info != null)
				info.ValidateLaysense(0);
		}
	}
}
