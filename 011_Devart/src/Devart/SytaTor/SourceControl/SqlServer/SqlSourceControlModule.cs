namespace Devart.SytaTor.SourceControl.SqlServer
{
	#region Namespaces

	using System;
	using System.Runtime.InteropServices;

	#endregion


	/// <summary>
	/// This fixed GUID identifies the module type and must stay stable. Tools > Options shows the
	/// module's page of the global source control options.
	/// </summary>
	[Guid("F1EB0620-AAA4-4DFB-901F-91D372AC4F4A")]
	[Devart.Shell.OptionPage(Id = "SourceControlGeneralPage", Name = "SourceControlOptionsPage", Resource = typeof(SourceControlSR))]
	public class SqlSourceControlModule : SourceControlModule
	{

	}
}
