using Devart.Shell;
using Devart.Shell.Wizards;

namespace Devart.SytaTor.Wizards
{
	/// <summary>
	/// A wizard of the program that works on a connection (the link, profiler and test framework
	/// wizards).
	/// </summary>
	public abstract class SytaTorWizard : Wizard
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
	}
}
