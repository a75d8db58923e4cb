using System;
using Devart.Shell;
using Devart.Shell.Integration.Interfaces;
using Devart.Shell.Studio;
using Devart.SytaTor.Core.Trial;

namespace Devart.SytaTor.Shell
{
	/// <summary>
	/// The product's studio shell: the studio application with the product's activation commands
	/// in the Help menu.
	/// </summary>
	internal abstract class SytaTorShell : StudioApplication
	{
		private IActivationCommands activationCommands;

		protected SytaTorShell(StudioInitParameters initParameters)
			: base(initParameters)
		{
		}

		/// <summary>
		/// Adds the standard commands and the new SQL query, then Activate and Deactivate when the
		/// product has activation commands.
		/// </summary>
		public override void RegisterCommands(ICommandsIntegration commandsIntegration)
		{
			base.RegisterCommands(commandsIntegration);
			AddShellCommand(EntityNames.CmdGrp_GuidProjectNew, "NewSytaTorSqlQuery", StudioSR.NewSqlQueryCmdText, "CRFileNew", 10, (ICommand c, ref CommandStatus s, object i) => ServiceManager.Documents.NewSqlDocument(null, string.Empty));
			activationCommands = CreateActivationCommands();
			if (activationCommands != null)
			{
				AddShellCommand("Activate", "&Activate...", "CRHelpMenu", 910, (ICommand c, ref CommandStatus s, object i) => activationCommands.Activate(ProductInfo));
				AddShellCommand("Deactivate", "&Deactivate", "CRHelpMenu", 920, (ICommand c, ref CommandStatus s, object i) => activationCommands.Deactivate(ProductInfo));
			}
		}

		/// <summary>
		/// Creates the commands that activate and deactivate the product.
		/// </summary>
		/// <returns>The activation commands, or null when the product has none.</returns>
		protected virtual IActivationCommands CreateActivationCommands()
		{
			return null;
		}
	}
}
