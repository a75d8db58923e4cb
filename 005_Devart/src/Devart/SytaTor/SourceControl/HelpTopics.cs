/*
 * Keeps each help keyword as a constant string, one per window or page: the options, the link
 * options, the history, and the link, progress and finish pages of the link wizard.
 */
namespace Devart.SytaTor.SourceControl
{
	/// <summary>The help keywords of the source control windows.</summary>
	internal static class HelpTopics
	{
		public const string AddOptinsSourceContrl = "SourceControl.Options";
		public const string LinkWizardLinkPage = "SourceControl.LinkWizard.Link";
		public const string LinkWizardProgressPage = "SourceControl.LinkWizard.Progress";
		public const string LinkWizardFinishPage = "SourceControl.LinkWizard.Finish";
		public const string SourceControlHistory = "SourceControl.History";
		public const string SourceControlOptions = "SourceControl.LinkOptions";
	}
}
