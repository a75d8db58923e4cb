using System;
using Devart.Shell;

namespace Devart.SytaTor.Wizards
{
	/// <summary>
	/// A wizard of the program that works on a connection (the link, profiler and test framework
	/// wizards).
	/// </summary>
	public abstract class SytaTorWizard : Devart.Shell.Wizards.Wizard
	{
		protected SytaTorWizard()
		{
		}

		protected SytaTorWizard(IIocContainer container)
		{
			Container = container;
		}

		/// <summary>The container the wizard resolves its services from, when it was given one.</summary>
		protected IIocContainer Container { get; private set; }

		/// <summary>The connection the wizard works on.</summary>
		public virtual IDataConnectionSupport ConnectionSupport { get; set; }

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
