using System.Resources;

namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of source control, read from the SourceControlSR resources.
	/// </summary>
	internal static class SourceControlSR
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SourceControlSR", typeof(SourceControlSR).Assembly);

		public static string ActivityViewCaption { get { return ResourceManager.GetString("ActivityViewCaption"); } }
		public static string AlgorithmItemUpdateDf { get { return ResourceManager.GetString("AlgorithmItemUpdateDf"); } }
		public static string AlgorithmTypeCheckin { get { return ResourceManager.GetString("AlgorithmTypeCheckin"); } }
		public static string AlgorithmTypeCheckout { get { return ResourceManager.GetString("AlgorithmTypeCheckout"); } }
		public static string AlgorithmTypeDependencies { get { return ResourceManager.GetString("AlgorithmTypeDependencies"); } }
		public static string AlgorithmTypeRefresh { get { return ResourceManager.GetString("AlgorithmTypeRefresh"); } }
		public static string AlgorithmTypeRevert { get { return ResourceManager.GetString("AlgorithmTypeRevert"); } }
		public static string ChangeTypeAddDisplayText { get { return ResourceManager.GetString("ChangeTypeAddDisplayText"); } }
		public static string ChangeTypeConflictDisplayText { get { return ResourceManager.GetString("ChangeTypeConflictDisplayText"); } }
		public static string ChangeTypeModifyDisplayText { get { return ResourceManager.GetString("ChangeTypeModifyDisplayText"); } }
		public static string ChangeTypeRemoveDisplayText { get { return ResourceManager.GetString("ChangeTypeRemoveDisplayText"); } }
		public static string CompareRevisions { get { return ResourceManager.GetString("CompareRevisions"); } }
		public static string CompareWithDatabase { get { return ResourceManager.GetString("CompareWithDatabase"); } }
		public static string ConflictsTitle { get { return ResourceManager.GetString("ConflictsTitle"); } }
		public static string DataSourceTypeDatabase { get { return ResourceManager.GetString("DataSourceTypeDatabase"); } }
		public static string DataSourceTypeDatabaseFolder { get { return ResourceManager.GetString("DataSourceTypeDatabaseFolder"); } }
		public static string DataSourceTypeSourceFolder { get { return ResourceManager.GetString("DataSourceTypeSourceFolder"); } }
		public static string DatabaseAlreadyLinked { get { return ResourceManager.GetString("DatabaseAlreadyLinked"); } }
		public static string Dedicated { get { return ResourceManager.GetString("Dedicated"); } }
		public static string EnterCommentString { get { return ResourceManager.GetString("EnterCommentString"); } }
		public static string ErrorNoRepositorySelected { get { return ResourceManager.GetString("ErrorNoRepositorySelected"); } }
		public static string ErrorResultDescription { get { return ResourceManager.GetString("ErrorResultDescription"); } }
		public static string InitializingRepository { get { return ResourceManager.GetString("InitializingRepository"); } }
		public static string LinkAgainButtonText { get { return ResourceManager.GetString("LinkAgainButtonText"); } }
		public static string LinkWizardActionText { get { return ResourceManager.GetString("LinkWizardActionText"); } }
		public static string LinkWizardCaption { get { return ResourceManager.GetString("LinkWizardCaption"); } }
		public static string LinkWizard_FailMsg { get { return ResourceManager.GetString("LinkWizard_FailMsg"); } }
		public static string LinkWizard_FinishPage_Caption { get { return ResourceManager.GetString("LinkWizard_FinishPage_Caption"); } }
		public static string LinkWizard_FinishPage_Description { get { return ResourceManager.GetString("LinkWizard_FinishPage_Description"); } }
		public static string LinkWizard_LinkPage_Caption { get { return ResourceManager.GetString("LinkWizard_LinkPage_Caption"); } }
		public static string LinkWizard_LinkPage_Description { get { return ResourceManager.GetString("LinkWizard_LinkPage_Description"); } }
		public static string LinkWizard_ProgressPage_Caption { get { return ResourceManager.GetString("LinkWizard_ProgressPage_Caption"); } }
		public static string LocalChangesTitle { get { return ResourceManager.GetString("LocalChangesTitle"); } }
		public static string NoObjectsMarkedForCommit { get { return ResourceManager.GetString("NoObjectsMarkedForCommit"); } }
		public static string NoObjectsMarkedForConflict { get { return ResourceManager.GetString("NoObjectsMarkedForConflict"); } }
		public static string NoObjectsMarkedForGetLatest { get { return ResourceManager.GetString("NoObjectsMarkedForGetLatest"); } }
		public static string Option_CategoryGeneral { get { return ResourceManager.GetString("Option_CategoryGeneral"); } }
		public static string Option_IncludeDependencies { get { return ResourceManager.GetString("Option_IncludeDependencies"); } }
		public static string Option_IncludeDependenciesDescription { get { return ResourceManager.GetString("Option_IncludeDependenciesDescription"); } }
		public static string Option_LinkFolderPathCaption { get { return ResourceManager.GetString("Option_LinkFolderPathCaption"); } }
		public static string Option_LinkFolderRootCaption { get { return ResourceManager.GetString("Option_LinkFolderRootCaption"); } }
		public static string Option_LinkFolderRootDescription { get { return ResourceManager.GetString("Option_LinkFolderRootDescription"); } }
		public static string Option_SourceFolderPathCaption { get { return ResourceManager.GetString("Option_SourceFolderPathCaption"); } }
		public static string Option_SourceFolderRootCaption { get { return ResourceManager.GetString("Option_SourceFolderRootCaption"); } }
		public static string Option_SourceFolderRootDescription { get { return ResourceManager.GetString("Option_SourceFolderRootDescription"); } }
		public static string PleaseEnterComment { get { return ResourceManager.GetString("PleaseEnterComment"); } }
		public static string QuestionToAbortLinking { get { return ResourceManager.GetString("QuestionToAbortLinking"); } }
		public static string RemoteChangesTitle { get { return ResourceManager.GetString("RemoteChangesTitle"); } }
		public static string RemoteFolderAlreadyUsed { get { return ResourceManager.GetString("RemoteFolderAlreadyUsed"); } }
		public static string RepositoryInitializationDone { get { return ResourceManager.GetString("RepositoryInitializationDone"); } }
		public static string ServerVersionNotSupported { get { return ResourceManager.GetString("ServerVersionNotSupported"); } }
		public static string Shared { get { return ResourceManager.GetString("Shared"); } }
		public static string SourceControlCanceled { get { return ResourceManager.GetString("SourceControlCanceled"); } }
		public static string SourceControlDone { get { return ResourceManager.GetString("SourceControlDone"); } }
		public static string SourceControlFailed { get { return ResourceManager.GetString("SourceControlFailed"); } }
		public static string SourceControlOutput { get { return ResourceManager.GetString("SourceControlOutput"); } }
		public static string SourceControlStarted { get { return ResourceManager.GetString("SourceControlStarted"); } }
		public static string TaskInfoBuildDependencies { get { return ResourceManager.GetString("TaskInfoBuildDependencies"); } }
		public static string TaskInfoCheckin { get { return ResourceManager.GetString("TaskInfoCheckin"); } }
		public static string TaskInfoCheckout { get { return ResourceManager.GetString("TaskInfoCheckout"); } }
		public static string TaskInfoCompare { get { return ResourceManager.GetString("TaskInfoCompare"); } }
		public static string TaskInfoGetAdditionalDependencies { get { return ResourceManager.GetString("TaskInfoGetAdditionalDependencies"); } }
		public static string TaskInfoOneWayCompare { get { return ResourceManager.GetString("TaskInfoOneWayCompare"); } }
		public static string TaskInfoOtherOperations { get { return ResourceManager.GetString("TaskInfoOtherOperations"); } }
		public static string TaskInfoRefreshDatabaseFolderRepository { get { return ResourceManager.GetString("TaskInfoRefreshDatabaseFolderRepository"); } }
		public static string TaskInfoRefreshDatabaseRepository { get { return ResourceManager.GetString("TaskInfoRefreshDatabaseRepository"); } }
		public static string TaskInfoRefreshSourceFolderRepository { get { return ResourceManager.GetString("TaskInfoRefreshSourceFolderRepository"); } }
		public static string TaskInfoRevert { get { return ResourceManager.GetString("TaskInfoRevert"); } }
		public static string TaskInfoSynchronize { get { return ResourceManager.GetString("TaskInfoSynchronize"); } }
		public static string TaskInfoThreeWayCompare { get { return ResourceManager.GetString("TaskInfoThreeWayCompare"); } }
		public static string TopPanelToolTipConnectionName { get { return ResourceManager.GetString("TopPanelToolTipConnectionName"); } }
		public static string TopPanelToolTipDevelopmentModel { get { return ResourceManager.GetString("TopPanelToolTipDevelopmentModel"); } }
		public static string TopPanelToolTipRepositoryName { get { return ResourceManager.GetString("TopPanelToolTipRepositoryName"); } }
		public static string TopPanelToolTipTitle { get { return ResourceManager.GetString("TopPanelToolTipTitle"); } }
		public static string TopPanelToolTipVcFolder { get { return ResourceManager.GetString("TopPanelToolTipVcFolder"); } }
		public static string TopPanelToolTipVcType { get { return ResourceManager.GetString("TopPanelToolTipVcType"); } }
		public static string UnusedLinkFound { get { return ResourceManager.GetString("UnusedLinkFound"); } }
		public static string WarningOperationCanCauseLossOfData { get { return ResourceManager.GetString("WarningOperationCanCauseLossOfData"); } }
		public static string DependentObjectsCaption { get { return ResourceManager.GetString("DependentObjectsCaption"); } }
		public static string DependentObjectsText { get { return ResourceManager.GetString("DependentObjectsText"); } }
	}
}
