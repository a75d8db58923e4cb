namespace Devart.SytaTor.SqlServer {
    using System.Diagnostics;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [DebuggerNonUserCode()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal partial class MsSqlSR {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MsSqlSR() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Devart.SytaTor.MsSql.MsSqlSR", typeof(MsSqlSR).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ActivationStatus {
            get {
                return ResourceManager.GetString("ActivationStatus", resourceCulture);
            }
        }
        
        internal static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        internal static string AllPartitions {
            get {
                return ResourceManager.GetString("AllPartitions", resourceCulture);
            }
        }
        
        internal static string Anonymous {
            get {
                return ResourceManager.GetString("Anonymous", resourceCulture);
            }
        }
        
        internal static string AppRoleDetails {
            get {
                return ResourceManager.GetString("AppRoleDetails", resourceCulture);
            }
        }
        
        internal static string AssemblyPermission {
            get {
                return ResourceManager.GetString("AssemblyPermission", resourceCulture);
            }
        }
        
        internal static string AssemblyVisible {
            get {
                return ResourceManager.GetString("AssemblyVisible", resourceCulture);
            }
        }
        
        internal static string AuthenticationSqlServer {
            get {
                return ResourceManager.GetString("AuthenticationSqlServer", resourceCulture);
            }
        }
        
        internal static string AuthenticationWindows {
            get {
                return ResourceManager.GetString("AuthenticationWindows", resourceCulture);
            }
        }
        
        internal static string BackupSetIsEncrypted {
            get {
                return ResourceManager.GetString("BackupSetIsEncrypted", resourceCulture);
            }
        }
        
        internal static string BackupSetNotPresent {
            get {
                return ResourceManager.GetString("BackupSetNotPresent", resourceCulture);
            }
        }
        
        internal static string BackupTypeDifferential {
            get {
                return ResourceManager.GetString("BackupTypeDifferential", resourceCulture);
            }
        }
        
        internal static string BackupTypeFilegroup {
            get {
                return ResourceManager.GetString("BackupTypeFilegroup", resourceCulture);
            }
        }
        
        internal static string BackupTypeFull {
            get {
                return ResourceManager.GetString("BackupTypeFull", resourceCulture);
            }
        }
        
        internal static string BackupTypeOther {
            get {
                return ResourceManager.GetString("BackupTypeOther", resourceCulture);
            }
        }
        
        internal static string BackupTypeTransactionLog {
            get {
                return ResourceManager.GetString("BackupTypeTransactionLog", resourceCulture);
            }
        }
        
        internal static string BaseObjectName {
            get {
                return ResourceManager.GetString("BaseObjectName", resourceCulture);
            }
        }
        
        internal static string BaseObjectType {
            get {
                return ResourceManager.GetString("BaseObjectType", resourceCulture);
            }
        }
        
        internal static string BrokerInstance {
            get {
                return ResourceManager.GetString("BrokerInstance", resourceCulture);
            }
        }
        
        internal static string CannonSyncColumnSetColumn {
            get {
                return ResourceManager.GetString("CannonSyncColumnSetColumn", resourceCulture);
            }
        }
        
        internal static string CannonSyncComputedColumn {
            get {
                return ResourceManager.GetString("CannonSyncComputedColumn", resourceCulture);
            }
        }
        
        internal static string CannonSyncTimeStampColumn {
            get {
                return ResourceManager.GetString("CannonSyncTimeStampColumn", resourceCulture);
            }
        }
        
        internal static string CannotAddSecondClusterIndex {
            get {
                return ResourceManager.GetString("CannotAddSecondClusterIndex", resourceCulture);
            }
        }
        
        internal static string CertificateOwnerName {
            get {
                return ResourceManager.GetString("CertificateOwnerName", resourceCulture);
            }
        }
        
        internal static string ChangeTracking {
            get {
                return ResourceManager.GetString("ChangeTracking", resourceCulture);
            }
        }
        
        internal static string CmdLineDescSource1 {
            get {
                return ResourceManager.GetString("CmdLineDescSource1", resourceCulture);
            }
        }
        
        internal static string Comparison_DescribingSchemas {
            get {
                return ResourceManager.GetString("Comparison_DescribingSchemas", resourceCulture);
            }
        }
        
        internal static string CompatibilityLevel {
            get {
                return ResourceManager.GetString("CompatibilityLevel", resourceCulture);
            }
        }
        
        internal static string ContractName {
            get {
                return ResourceManager.GetString("ContractName", resourceCulture);
            }
        }
        
        internal static string Conversion_ComputedColumnIsNotPersisted {
            get {
                return ResourceManager.GetString("Conversion_ComputedColumnIsNotPersisted", resourceCulture);
            }
        }
        
        internal static string Conversion_ComputedColumnIsNotPersistedDescription {
            get {
                return ResourceManager.GetString("Conversion_ComputedColumnIsNotPersistedDescription", resourceCulture);
            }
        }
        
        internal static string Conversion_DataDependentDescription {
            get {
                return ResourceManager.GetString("Conversion_DataDependentDescription", resourceCulture);
            }
        }
        
        internal static string Conversion_DataDependentName {
            get {
                return ResourceManager.GetString("Conversion_DataDependentName", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentCollationsDescription {
            get {
                return ResourceManager.GetString("Conversion_DifferentCollationsDescription", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentCollationsName {
            get {
                return ResourceManager.GetString("Conversion_DifferentCollationsName", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentOverflowDescription {
            get {
                return ResourceManager.GetString("Conversion_DifferentOverflowDescription", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentOverflowName {
            get {
                return ResourceManager.GetString("Conversion_DifferentOverflowName", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentOverflowRoundingDateDescription {
            get {
                return ResourceManager.GetString("Conversion_DifferentOverflowRoundingDateDescription", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentOverflowRoundingDateName {
            get {
                return ResourceManager.GetString("Conversion_DifferentOverflowRoundingDateName", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentOverflowRoundingDecimalDescription {
            get {
                return ResourceManager.GetString("Conversion_DifferentOverflowRoundingDecimalDescription", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentOverflowRoundingDecimalName {
            get {
                return ResourceManager.GetString("Conversion_DifferentOverflowRoundingDecimalName", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentOverflowRoundingDecIntDescription {
            get {
                return ResourceManager.GetString("Conversion_DifferentOverflowRoundingDecIntDescription", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentOverflowRoundingDecIntName {
            get {
                return ResourceManager.GetString("Conversion_DifferentOverflowRoundingDecIntName", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentOverflowRoundingFloatIntDescription {
            get {
                return ResourceManager.GetString("Conversion_DifferentOverflowRoundingFloatIntDescription", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentOverflowRoundingFloatIntName {
            get {
                return ResourceManager.GetString("Conversion_DifferentOverflowRoundingFloatIntName", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentRoundingDescription {
            get {
                return ResourceManager.GetString("Conversion_DifferentRoundingDescription", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentRoundingName {
            get {
                return ResourceManager.GetString("Conversion_DifferentRoundingName", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentSizesDescription {
            get {
                return ResourceManager.GetString("Conversion_DifferentSizesDescription", resourceCulture);
            }
        }
        
        internal static string Conversion_DifferentSizesName {
            get {
                return ResourceManager.GetString("Conversion_DifferentSizesName", resourceCulture);
            }
        }
        
        internal static string Conversion_Incompatible {
            get {
                return ResourceManager.GetString("Conversion_Incompatible", resourceCulture);
            }
        }
        
        internal static string Conversion_IncompatibleNullabilityDescription {
            get {
                return ResourceManager.GetString("Conversion_IncompatibleNullabilityDescription", resourceCulture);
            }
        }
        
        internal static string Conversion_IncompatibleNullabilityName {
            get {
                return ResourceManager.GetString("Conversion_IncompatibleNullabilityName", resourceCulture);
            }
        }
        
        internal static string Conversion_XmlDifferentXmlCollection {
            get {
                return ResourceManager.GetString("Conversion_XmlDifferentXmlCollection", resourceCulture);
            }
        }
        
        internal static string Conversion_XmlDifferentXmlCollectionDescription {
            get {
                return ResourceManager.GetString("Conversion_XmlDifferentXmlCollectionDescription", resourceCulture);
            }
        }
        
        internal static string Conversion_XmlHasDifferentStructsDescription {
            get {
                return ResourceManager.GetString("Conversion_XmlHasDifferentStructsDescription", resourceCulture);
            }
        }
        
        internal static string Conversion_XmlHasDifferentStructsName {
            get {
                return ResourceManager.GetString("Conversion_XmlHasDifferentStructsName", resourceCulture);
            }
        }
        
        internal static string CreateDate {
            get {
                return ResourceManager.GetString("CreateDate", resourceCulture);
            }
        }
        
        internal static string CreateNewAppRole {
            get {
                return ResourceManager.GetString("CreateNewAppRole", resourceCulture);
            }
        }
        
        internal static string CreateNewLogin {
            get {
                return ResourceManager.GetString("CreateNewLogin", resourceCulture);
            }
        }
        
        internal static string DacError {
            get {
                return ResourceManager.GetString("DacError", resourceCulture);
            }
        }
        
        internal static string DatabaseBrockerEnabled {
            get {
                return ResourceManager.GetString("DatabaseBrockerEnabled", resourceCulture);
            }
        }
        
        internal static string DatabaseDoesNotExist {
            get {
                return ResourceManager.GetString("DatabaseDoesNotExist", resourceCulture);
            }
        }
        
        internal static string DatabaseEncrypted {
            get {
                return ResourceManager.GetString("DatabaseEncrypted", resourceCulture);
            }
        }
        
        internal static string DatabaseFullText {
            get {
                return ResourceManager.GetString("DatabaseFullText", resourceCulture);
            }
        }
        
        internal static string DatabaseIsAutoCleanup {
            get {
                return ResourceManager.GetString("DatabaseIsAutoCleanup", resourceCulture);
            }
        }
        
        internal static string DatabaseLanguage {
            get {
                return ResourceManager.GetString("DatabaseLanguage", resourceCulture);
            }
        }
        
        internal static string DatabaseLevelSecurity {
            get {
                return ResourceManager.GetString("DatabaseLevelSecurity", resourceCulture);
            }
        }
        
        internal static string DatabaseRetentionPeriod {
            get {
                return ResourceManager.GetString("DatabaseRetentionPeriod", resourceCulture);
            }
        }
        
        internal static string DatabaseUserAccess {
            get {
                return ResourceManager.GetString("DatabaseUserAccess", resourceCulture);
            }
        }
        
        internal static string DataCompareWarning_ReseedIdentityColumnOn {
            get {
                return ResourceManager.GetString("DataCompareWarning_ReseedIdentityColumnOn", resourceCulture);
            }
        }
        
        internal static string DataCompareWarning_ReseedIdentityColumnOnDesctiption {
            get {
                return ResourceManager.GetString("DataCompareWarning_ReseedIdentityColumnOnDesctiption", resourceCulture);
            }
        }
        
        internal static string DataComparison_StatusSchemasMapping {
            get {
                return ResourceManager.GetString("DataComparison_StatusSchemasMapping", resourceCulture);
            }
        }
        
        internal static string DebuggerError_BreakpointDeleting {
            get {
                return ResourceManager.GetString("DebuggerError_BreakpointDeleting", resourceCulture);
            }
        }
        
        internal static string DebuggerError_ExecutionFailed {
            get {
                return ResourceManager.GetString("DebuggerError_ExecutionFailed", resourceCulture);
            }
        }
        
        internal static string DebuggerError_Initialization {
            get {
                return ResourceManager.GetString("DebuggerError_Initialization", resourceCulture);
            }
        }
        
        internal static string DebuggerError_NativeMethodCall {
            get {
                return ResourceManager.GetString("DebuggerError_NativeMethodCall", resourceCulture);
            }
        }
        
        internal static string DebuggerError_ServerVersionNotSupported {
            get {
                return ResourceManager.GetString("DebuggerError_ServerVersionNotSupported", resourceCulture);
            }
        }
        
        internal static string DebuggerError_StoredRoutineNotFound {
            get {
                return ResourceManager.GetString("DebuggerError_StoredRoutineNotFound", resourceCulture);
            }
        }
        
        internal static string DefaultConstraint_Edit {
            get {
                return ResourceManager.GetString("DefaultConstraint_Edit", resourceCulture);
            }
        }
        
        internal static string DefaultSchemaName {
            get {
                return ResourceManager.GetString("DefaultSchemaName", resourceCulture);
            }
        }
        
        internal static string DetailsFor {
            get {
                return ResourceManager.GetString("DetailsFor", resourceCulture);
            }
        }
        
        internal static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        
        internal static string EditAppRoleCmdText {
            get {
                return ResourceManager.GetString("EditAppRoleCmdText", resourceCulture);
            }
        }
        
        internal static string EditAppRoleCmdToolTip {
            get {
                return ResourceManager.GetString("EditAppRoleCmdToolTip", resourceCulture);
            }
        }
        
        internal static string EditLoginCmdText {
            get {
                return ResourceManager.GetString("EditLoginCmdText", resourceCulture);
            }
        }
        
        internal static string EditLoginCmdToolTip {
            get {
                return ResourceManager.GetString("EditLoginCmdToolTip", resourceCulture);
            }
        }
        
        internal static string EditRoleCmdText {
            get {
                return ResourceManager.GetString("EditRoleCmdText", resourceCulture);
            }
        }
        
        internal static string EditRoleCmdToolTip {
            get {
                return ResourceManager.GetString("EditRoleCmdToolTip", resourceCulture);
            }
        }
        
        internal static string EditUserCmdText {
            get {
                return ResourceManager.GetString("EditUserCmdText", resourceCulture);
            }
        }
        
        internal static string EditUserCmdToolTip {
            get {
                return ResourceManager.GetString("EditUserCmdToolTip", resourceCulture);
            }
        }
        
        internal static string Encrypted {
            get {
                return ResourceManager.GetString("Encrypted", resourceCulture);
            }
        }
        
        internal static string EncryptedByMasterKey {
            get {
                return ResourceManager.GetString("EncryptedByMasterKey", resourceCulture);
            }
        }
        
        internal static string EncryptionType {
            get {
                return ResourceManager.GetString("EncryptionType", resourceCulture);
            }
        }
        
        internal static string EndDate {
            get {
                return ResourceManager.GetString("EndDate", resourceCulture);
            }
        }
        
        internal static string EventNotificationScope {
            get {
                return ResourceManager.GetString("EventNotificationScope", resourceCulture);
            }
        }
        
        internal static string ExecuteContext {
            get {
                return ResourceManager.GetString("ExecuteContext", resourceCulture);
            }
        }
        
        internal static string FailedFindBackupSet {
            get {
                return ResourceManager.GetString("FailedFindBackupSet", resourceCulture);
            }
        }
        
        internal static string FanIn {
            get {
                return ResourceManager.GetString("FanIn", resourceCulture);
            }
        }
        
        internal static string Filegroup {
            get {
                return ResourceManager.GetString("Filegroup", resourceCulture);
            }
        }
        
        internal static string FullTextCatalogAccentSensitivity {
            get {
                return ResourceManager.GetString("FullTextCatalogAccentSensitivity", resourceCulture);
            }
        }
        
        internal static string FullTextCatalogFilegroup {
            get {
                return ResourceManager.GetString("FullTextCatalogFilegroup", resourceCulture);
            }
        }
        
        internal static string FullTextCatalogPath {
            get {
                return ResourceManager.GetString("FullTextCatalogPath", resourceCulture);
            }
        }
        
        internal static string FunctionType {
            get {
                return ResourceManager.GetString("FunctionType", resourceCulture);
            }
        }
        
        internal static string HasUserFileGroup {
            get {
                return ResourceManager.GetString("HasUserFileGroup", resourceCulture);
            }
        }
        
        internal static string InputType {
            get {
                return ResourceManager.GetString("InputType", resourceCulture);
            }
        }
        
        internal static string IsMasterkey {
            get {
                return ResourceManager.GetString("IsMasterkey", resourceCulture);
            }
        }
        
        internal static string IsRightBoundary {
            get {
                return ResourceManager.GetString("IsRightBoundary", resourceCulture);
            }
        }
        
        internal static string Issuer {
            get {
                return ResourceManager.GetString("Issuer", resourceCulture);
            }
        }
        
        internal static string LifeTime {
            get {
                return ResourceManager.GetString("LifeTime", resourceCulture);
            }
        }
        
        internal static string LocalDBUsingMessage {
            get {
                return ResourceManager.GetString("LocalDBUsingMessage", resourceCulture);
            }
        }
        
        internal static string LocalServiceName {
            get {
                return ResourceManager.GetString("LocalServiceName", resourceCulture);
            }
        }
        
        internal static string LoginDetails {
            get {
                return ResourceManager.GetString("LoginDetails", resourceCulture);
            }
        }
        
        internal static string LoginName {
            get {
                return ResourceManager.GetString("LoginName", resourceCulture);
            }
        }
        
        internal static string MaxQueueReaders {
            get {
                return ResourceManager.GetString("MaxQueueReaders", resourceCulture);
            }
        }
        
        internal static string MirrorAddress {
            get {
                return ResourceManager.GetString("MirrorAddress", resourceCulture);
            }
        }
        
        internal static string ModifyDate {
            get {
                return ResourceManager.GetString("ModifyDate", resourceCulture);
            }
        }
        
        internal static string MsSqlItems {
            get {
                return ResourceManager.GetString("MsSqlItems", resourceCulture);
            }
        }
        
        internal static string MsSqlItemsDescription {
            get {
                return ResourceManager.GetString("MsSqlItemsDescription", resourceCulture);
            }
        }
        
        internal static string NewAggregateFunction {
            get {
                return ResourceManager.GetString("NewAggregateFunction", resourceCulture);
            }
        }
        
        internal static string NewAggregateFunctionShort {
            get {
                return ResourceManager.GetString("NewAggregateFunctionShort", resourceCulture);
            }
        }
        
        internal static string NewAppRoleCmdText {
            get {
                return ResourceManager.GetString("NewAppRoleCmdText", resourceCulture);
            }
        }
        
        internal static string NewAppRoleCmdToolTip {
            get {
                return ResourceManager.GetString("NewAppRoleCmdToolTip", resourceCulture);
            }
        }
        
        internal static string NewDdlTrigger {
            get {
                return ResourceManager.GetString("NewDdlTrigger", resourceCulture);
            }
        }
        
        internal static string NewDdlTriggerShort {
            get {
                return ResourceManager.GetString("NewDdlTriggerShort", resourceCulture);
            }
        }
        
        internal static string NewDefaultConstraintCmdText {
            get {
                return ResourceManager.GetString("NewDefaultConstraintCmdText", resourceCulture);
            }
        }
        
        internal static string NewDefaultConstraintCmdToolTip {
            get {
                return ResourceManager.GetString("NewDefaultConstraintCmdToolTip", resourceCulture);
            }
        }
        
        internal static string NewDmlTrigger {
            get {
                return ResourceManager.GetString("NewDmlTrigger", resourceCulture);
            }
        }
        
        internal static string NewDmlTriggerShort {
            get {
                return ResourceManager.GetString("NewDmlTriggerShort", resourceCulture);
            }
        }
        
        internal static string NewLoginCmdText {
            get {
                return ResourceManager.GetString("NewLoginCmdText", resourceCulture);
            }
        }
        
        internal static string NewLoginCmdToolTip {
            get {
                return ResourceManager.GetString("NewLoginCmdToolTip", resourceCulture);
            }
        }
        
        internal static string NewScalarFunction {
            get {
                return ResourceManager.GetString("NewScalarFunction", resourceCulture);
            }
        }
        
        internal static string NewScalarFunctionShort {
            get {
                return ResourceManager.GetString("NewScalarFunctionShort", resourceCulture);
            }
        }
        
        internal static string NewSpatialIndexCmdText {
            get {
                return ResourceManager.GetString("NewSpatialIndexCmdText", resourceCulture);
            }
        }
        
        internal static string NewSpatialIndexCmdToolTip {
            get {
                return ResourceManager.GetString("NewSpatialIndexCmdToolTip", resourceCulture);
            }
        }
        
        internal static string NewTableValuedFunction {
            get {
                return ResourceManager.GetString("NewTableValuedFunction", resourceCulture);
            }
        }
        
        internal static string NewTableValuedFunctionShort {
            get {
                return ResourceManager.GetString("NewTableValuedFunctionShort", resourceCulture);
            }
        }
        
        internal static string NewXmlIndexCmdText {
            get {
                return ResourceManager.GetString("NewXmlIndexCmdText", resourceCulture);
            }
        }
        
        internal static string NewXmlIndexCmdToolTip {
            get {
                return ResourceManager.GetString("NewXmlIndexCmdToolTip", resourceCulture);
            }
        }
        
        internal static string OptionPage_Formatting {
            get {
                return ResourceManager.GetString("OptionPage_Formatting", resourceCulture);
            }
        }
        
        internal static string OutOfDate {
            get {
                return ResourceManager.GetString("OutOfDate", resourceCulture);
            }
        }
        
        internal static string ParamValidationFailed {
            get {
                return ResourceManager.GetString("ParamValidationFailed", resourceCulture);
            }
        }
        
        internal static string PartitionFunctionName {
            get {
                return ResourceManager.GetString("PartitionFunctionName", resourceCulture);
            }
        }
        
        internal static string PartitionScheme {
            get {
                return ResourceManager.GetString("PartitionScheme", resourceCulture);
            }
        }
        
        internal static string PoisonMessageHandling {
            get {
                return ResourceManager.GetString("PoisonMessageHandling", resourceCulture);
            }
        }
        
        internal static string Principal {
            get {
                return ResourceManager.GetString("Principal", resourceCulture);
            }
        }
        
        internal static string PriorityLevel {
            get {
                return ResourceManager.GetString("PriorityLevel", resourceCulture);
            }
        }
        
        internal static string ProcedureDatabase {
            get {
                return ResourceManager.GetString("ProcedureDatabase", resourceCulture);
            }
        }
        
        internal static string ProcedureName {
            get {
                return ResourceManager.GetString("ProcedureName", resourceCulture);
            }
        }
        
        internal static string ProcedureSchema {
            get {
                return ResourceManager.GetString("ProcedureSchema", resourceCulture);
            }
        }
        
        internal static string QueueName {
            get {
                return ResourceManager.GetString("QueueName", resourceCulture);
            }
        }
        
        internal static string QueueSchema {
            get {
                return ResourceManager.GetString("QueueSchema", resourceCulture);
            }
        }
        
        internal static string RemoteService {
            get {
                return ResourceManager.GetString("RemoteService", resourceCulture);
            }
        }
        
        internal static string RemoteServiceName {
            get {
                return ResourceManager.GetString("RemoteServiceName", resourceCulture);
            }
        }
        
        internal static string RestoreFailed {
            get {
                return ResourceManager.GetString("RestoreFailed", resourceCulture);
            }
        }
        
        internal static string Retention {
            get {
                return ResourceManager.GetString("Retention", resourceCulture);
            }
        }
        
        internal static string RoleDetails {
            get {
                return ResourceManager.GetString("RoleDetails", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_AsymmetricKeyCreation {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_AsymmetricKeyCreation", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_AsymmetricKeyCreationDesc {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_AsymmetricKeyCreationDesc", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_AsymmetricKeyDrop {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_AsymmetricKeyDrop", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_AsymmetricKeyDropDesc {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_AsymmetricKeyDropDesc", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_CannotAlterTable {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_CannotAlterTable", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_CertificateAddPrivateKey {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_CertificateAddPrivateKey", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_CertificateAddPrivateKeyDesc {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_CertificateAddPrivateKeyDesc", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_CertificateCreation {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_CertificateCreation", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_CertificateCreationDesc {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_CertificateCreationDesc", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_CertificateDrop {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_CertificateDrop", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_CertificateDropDesc {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_CertificateDropDesc", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_ChangeCompatibilityLevel {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_ChangeCompatibilityLevel", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_ChangeCompatibilityLevelDescription {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_ChangeCompatibilityLevelDescription", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_ConversionCanFailDescription {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_ConversionCanFailDescription", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_CreateUser {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_CreateUser", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_CreateUserDescription {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_CreateUserDescription", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_CreateWindowsUserDescription {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_CreateWindowsUserDescription", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_DatabaseMasterKeyCreationDesc {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_DatabaseMasterKeyCreationDesc", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_DatabaseMasterKeyOpenDesc {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_DatabaseMasterKeyOpenDesc", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_DatabaseMasterKeyPassword {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_DatabaseMasterKeyPassword", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_DataLose {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_DataLose", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_DataLoseDescription {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_DataLoseDescription", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_DataUpdate {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_DataUpdate", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_EnableEncryption {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_EnableEncryption", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_EnableEncryptionDescription {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_EnableEncryptionDescription", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_EncryptedObject {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_EncryptedObject", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_EncryptedObjectDescription {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_EncryptedObjectDescription", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_IgnoreFileGroups {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_IgnoreFileGroups", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_IgnoreFileGroupsDescription {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_IgnoreFileGroupsDescription", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_IncompleteCreateAsymmetricKey {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_IncompleteCreateAsymmetricKey", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_IncompleteCreateCertificate {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_IncompleteCreateCertificate", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_IncompleteCreateSymmetricKey {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_IncompleteCreateSymmetricKey", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_IncompleteDDL {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_IncompleteDDL", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_IndexesLose {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_IndexesLose", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_PossibleDataLose {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_PossibleDataLose", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_PossibleDataLoseDescription {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_PossibleDataLoseDescription", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_PrincipalPrivilegesLoss {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_PrincipalPrivilegesLoss", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_PrivilegesLoss {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_PrivilegesLoss", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_Rename {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_Rename", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_RestoreDataFail {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_RestoreDataFail", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_RestoreDataFailDescription {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_RestoreDataFailDescription", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_ScriptMayFail {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_ScriptMayFail", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_SignatureCreation {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_SignatureCreation", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_SignatureCreationDesc {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_SignatureCreationDesc", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_StatisticsCreation {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_StatisticsCreation", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_StatisticsCreationDesc {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_StatisticsCreationDesc", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_StatisticsLose {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_StatisticsLose", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_SymmetricKeyCreation {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_SymmetricKeyCreation", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_SymmetricKeyCreationDesc {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_SymmetricKeyCreationDesc", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_SymmetricKeyDrop {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_SymmetricKeyDrop", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_SymmetricKeyDropDesc {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_SymmetricKeyDropDesc", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_TableRebuild {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_TableRebuild", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_UpdateDataDescription {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_UpdateDataDescription", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_UserWithPasswordCreation {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_UserWithPasswordCreation", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_UserWithPasswordCreationDesc {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_UserWithPasswordCreationDesc", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_ViewIndexesLose {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_ViewIndexesLose", resourceCulture);
            }
        }
        
        internal static string SchemaCompareWarning_ViewStatisticsLose {
            get {
                return ResourceManager.GetString("SchemaCompareWarning_ViewStatisticsLose", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_AddWithNocheck {
            get {
                return ResourceManager.GetString("SchemaComparison_AddWithNocheck", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_AddWithNocheckDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_AddWithNocheckDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_AlterAssemblyDropCreate {
            get {
                return ResourceManager.GetString("SchemaComparison_AlterAssemblyDropCreate", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_CategoryCommon {
            get {
                return ResourceManager.GetString("SchemaComparison_CategoryCommon", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_CategoryScriptObjects {
            get {
                return ResourceManager.GetString("SchemaComparison_CategoryScriptObjects", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_CategoryTables {
            get {
                return ResourceManager.GetString("SchemaComparison_CategoryTables", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_CompareCertificatesKeys {
            get {
                return ResourceManager.GetString("SchemaComparison_CompareCertificatesKeys", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_CompareDatabaseProperties {
            get {
                return ResourceManager.GetString("SchemaComparison_CompareDatabaseProperties", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_CompareDatabasePropertiesDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_CompareDatabasePropertiesDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_CreateBackupFolder {
            get {
                return ResourceManager.GetString("SchemaComparison_CreateBackupFolder", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_DecryptEncryptedObjects {
            get {
                return ResourceManager.GetString("SchemaComparison_DecryptEncryptedObjects", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_DecryptEncryptedObjectsDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_DecryptEncryptedObjectsDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreAuthorization {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreAuthorization", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreAuthorizationDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreAuthorizationDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreCheckConstraints {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreCheckConstraints", resourceCulture);
            }
        }

        internal static string SchemaComparison_IgnoreCheckConstraintsDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreCheckConstraintsDescription", resourceCulture);
            }
        }

        internal static string SchemaComparison_IgnoreCollations {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreCollations", resourceCulture);
            }
        }

        internal static string SchemaComparison_IgnoreCollationsDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreCollationsDescription", resourceCulture);
            }
        }

        internal static string SchemaComparison_IgnoreDataCompression {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreDataCompression", resourceCulture);
            }
        }

        internal static string SchemaComparison_IgnoreDataCompressionDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreDataCompressionDescription", resourceCulture);
            }
        }

        internal static string SchemaComparison_IgnoreDefaultConstraints {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreDefaultConstraints", resourceCulture);
            }
        }

        internal static string SchemaComparison_IgnoreDefaultConstraintsDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreDefaultConstraintsDescription", resourceCulture);
            }
        }

        internal static string SchemaComparison_IgnoreDMLTriggers {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreDMLTriggers", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreDMLTriggersDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreDMLTriggersDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreEventNotificationOnQueues {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreEventNotificationOnQueues", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreEventNotificationOnQueuesDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreEventNotificationOnQueuesDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreExtendedProperties {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreExtendedProperties", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreExtendedPropertiesDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreExtendedPropertiesDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreFilegroupsPartitionSchemes {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreFilegroupsPartitionSchemes", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreFilegroupsPartitionSchemesDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreFilegroupsPartitionSchemesDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreFillfactorAndPadIndex {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreFillfactorAndPadIndex", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreFillfactorAndPadIndexDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreFillfactorAndPadIndexDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreFullTextCatalogPath {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreFullTextCatalogPath", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreFullTextCatalogPathDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreFullTextCatalogPathDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreFullTextSearch {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreFullTextSearch", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreFullTextSearchDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreFullTextSearchDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreIdentity {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreIdentity", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreIdentityDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreIdentityDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreIdentitySeedIncrementValues {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreIdentitySeedIncrementValues", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreIdentitySeedIncrementValuesDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreIdentitySeedIncrementValuesDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreIndexColumnSortOrder {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreIndexColumnSortOrder", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreIndexColumnSortOrderDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreIndexColumnSortOrderDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreIndexes {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreIndexes", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreIndexesDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreIndexesDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreIndexesNames {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreIndexesNames", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreIndexesNamesDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreIndexesNamesDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreIndexPageAndRowLock {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreIndexPageAndRowLock", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreIndexPageAndRowLockDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreIndexPageAndRowLockDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreKeywordReduction {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreKeywordReduction", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreKeywordReductionDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreKeywordReductionDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreLogins {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreLogins", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreLoginsDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreLoginsDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreNocheck {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreNocheck", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreNocheckDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreNocheckDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreNotForReplication {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreNotForReplication", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreNotForReplicationDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreNotForReplicationDescription", resourceCulture);
            }
        }

        internal static string SchemaComparison_IgnorePermissionsDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnorePermissionsDescription", resourceCulture);
            }
        }

        internal static string SchemaComparison_IgnorePrimaryKeys {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnorePrimaryKeys", resourceCulture);
            }
        }

        internal static string SchemaComparison_IgnorePrimaryKeysDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnorePrimaryKeysDescription", resourceCulture);
            }
        }

        internal static string SchemaComparison_IgnoreQuotedIdentifierAndANSINulls {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreQuotedIdentifierAndANSINulls", resourceCulture);
            }
        }

        internal static string SchemaComparison_IgnoreQuotedIdentifierAndANSINullsDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreQuotedIdentifierAndANSINullsDescription", resourceCulture);
            }
        }

        internal static string SchemaComparison_IgnoreSignatures {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreSignatures", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreSignaturesDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreSignaturesDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreStatistics {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreStatistics", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreStatisticsDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreStatisticsDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreStatisticsNorecompute {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreStatisticsNorecompute", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreStatisticsNorecomputeDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreStatisticsNorecomputeDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreTriggerFireOrder {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreTriggerFireOrder", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreTriggerFireOrderDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreTriggerFireOrderDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreUniqueKeys {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreUniqueKeys", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreUniqueKeysDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreUniqueKeysDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreUserDefaultSchema {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreUserDefaultSchema", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreUserDefaultSchemaDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreUserDefaultSchemaDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_IgnoreWithOptionOrderDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_IgnoreWithOptionOrderDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_PopulateFullTextIndexes {
            get {
                return ResourceManager.GetString("SchemaComparison_PopulateFullTextIndexes", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_PopulateFullTextIndexesDescription {
            get {
                return ResourceManager.GetString("SchemaComparison_PopulateFullTextIndexesDescription", resourceCulture);
            }
        }
        
        internal static string SchemaComparison_VerifyTableData {
            get {
                return ResourceManager.GetString("SchemaComparison_VerifyTableData", resourceCulture);
            }
        }
        
        internal static string SchemaSynchronizationOption_CommentDdlForKeysCertificates {
            get {
                return ResourceManager.GetString("SchemaSynchronizationOption_CommentDdlForKeysCertificates", resourceCulture);
            }
        }
        
        internal static string SchemaSynchronizationOption_DisableDdlTriggers {
            get {
                return ResourceManager.GetString("SchemaSynchronizationOption_DisableDdlTriggers", resourceCulture);
            }
        }
        
        internal static string SchemaSynchronizationOption_VerifyTableData {
            get {
                return ResourceManager.GetString("SchemaSynchronizationOption_VerifyTableData", resourceCulture);
            }
        }
        
        internal static string SectionsCount {
            get {
                return ResourceManager.GetString("SectionsCount", resourceCulture);
            }
        }
        
        internal static string SelectedAppRoles {
            get {
                return ResourceManager.GetString("SelectedAppRoles", resourceCulture);
            }
        }
        
        internal static string SelectedLogins {
            get {
                return ResourceManager.GetString("SelectedLogins", resourceCulture);
            }
        }
        
        internal static string SelectedRoles {
            get {
                return ResourceManager.GetString("SelectedRoles", resourceCulture);
            }
        }
        
        internal static string SelectedUsers {
            get {
                return ResourceManager.GetString("SelectedUsers", resourceCulture);
            }
        }
        
        internal static string SequenceCurrentValue {
            get {
                return ResourceManager.GetString("SequenceCurrentValue", resourceCulture);
            }
        }
        
        internal static string ServerNamesBrowseItem {
            get {
                return ResourceManager.GetString("ServerNamesBrowseItem", resourceCulture);
            }
        }
        
        internal static string ServiceName {
            get {
                return ResourceManager.GetString("ServiceName", resourceCulture);
            }
        }
        
        internal static string Snapshots {
            get {
                return ResourceManager.GetString("Snapshots", resourceCulture);
            }
        }
        
        internal static string SpatialIndexColumnsWarning {
            get {
                return ResourceManager.GetString("SpatialIndexColumnsWarning", resourceCulture);
            }
        }
        
        internal static string SqlCompleteAdvancedPage {
            get {
                return ResourceManager.GetString("SqlCompleteAdvancedPage", resourceCulture);
            }
        }
        
        internal static string SqlCompleteAliasPage {
            get {
                return ResourceManager.GetString("SqlCompleteAliasPage", resourceCulture);
            }
        }
        
        internal static string SqlCompleteGeneralPage {
            get {
                return ResourceManager.GetString("SqlCompleteGeneralPage", resourceCulture);
            }
        }
        
        internal static string SqlFormatterCmdText {
            get {
                return ResourceManager.GetString("SqlFormatterCmdText", resourceCulture);
            }
        }
        
        internal static string SqlFormatterCmdToolTip {
            get {
                return ResourceManager.GetString("SqlFormatterCmdToolTip", resourceCulture);
            }
        }
        
        internal static string SqlLogin {
            get {
                return ResourceManager.GetString("SqlLogin", resourceCulture);
            }
        }
        
        internal static string SqlLogins {
            get {
                return ResourceManager.GetString("SqlLogins", resourceCulture);
            }
        }
        
        internal static string SqlLoginType_AsymmetricKeyCaption {
            get {
                return ResourceManager.GetString("SqlLoginType_AsymmetricKeyCaption", resourceCulture);
            }
        }
        
        internal static string SqlLoginType_CertificateCaption {
            get {
                return ResourceManager.GetString("SqlLoginType_CertificateCaption", resourceCulture);
            }
        }
        
        internal static string SqlLoginType_SqlServerCaption {
            get {
                return ResourceManager.GetString("SqlLoginType_SqlServerCaption", resourceCulture);
            }
        }
        
        internal static string SqlLoginType_WindowsCaption {
            get {
                return ResourceManager.GetString("SqlLoginType_WindowsCaption", resourceCulture);
            }
        }
        
        internal static string SqlServerDebugger {
            get {
                return ResourceManager.GetString("SqlServerDebugger", resourceCulture);
            }
        }
        
        internal static string SqlUserType_FromAsymmetricKeyCaption {
            get {
                return ResourceManager.GetString("SqlUserType_FromAsymmetricKeyCaption", resourceCulture);
            }
        }
        
        internal static string SqlUserType_FromCertificateCaption {
            get {
                return ResourceManager.GetString("SqlUserType_FromCertificateCaption", resourceCulture);
            }
        }
        
        internal static string SqlUserType_WindowsUserCaption {
            get {
                return ResourceManager.GetString("SqlUserType_WindowsUserCaption", resourceCulture);
            }
        }
        
        internal static string SqlUserType_WithLoginCaption {
            get {
                return ResourceManager.GetString("SqlUserType_WithLoginCaption", resourceCulture);
            }
        }
        
        internal static string SqlUserType_WithoutLoginCaption {
            get {
                return ResourceManager.GetString("SqlUserType_WithoutLoginCaption", resourceCulture);
            }
        }
        
        internal static string SqlUserType_WithPasswordCaption {
            get {
                return ResourceManager.GetString("SqlUserType_WithPasswordCaption", resourceCulture);
            }
        }
        
        internal static string StartDate {
            get {
                return ResourceManager.GetString("StartDate", resourceCulture);
            }
        }
        
        internal static string StartPage_AdminGroup {
            get {
                return ResourceManager.GetString("StartPage_AdminGroup", resourceCulture);
            }
        }
        
        internal static string StartPage_AnalyseGroup {
            get {
                return ResourceManager.GetString("StartPage_AnalyseGroup", resourceCulture);
            }
        }
        
        internal static string StartPage_DataAnalysisGroup {
            get {
                return ResourceManager.GetString("StartPage_DataAnalysisGroup", resourceCulture);
            }
        }
        
        internal static string StartPage_DataPumpGroup {
            get {
                return ResourceManager.GetString("StartPage_DataPumpGroup", resourceCulture);
            }
        }
        
        internal static string StartPage_DbDesignGroup {
            get {
                return ResourceManager.GetString("StartPage_DbDesignGroup", resourceCulture);
            }
        }
        
        internal static string StartPage_DbSyncGroup {
            get {
                return ResourceManager.GetString("StartPage_DbSyncGroup", resourceCulture);
            }
        }
        
        internal static string StartPage_ExploreGroup {
            get {
                return ResourceManager.GetString("StartPage_ExploreGroup", resourceCulture);
            }
        }
        
        internal static string StartPage_ReportGroup {
            get {
                return ResourceManager.GetString("StartPage_ReportGroup", resourceCulture);
            }
        }
        
        internal static string StartPage_SqlDevGroup {
            get {
                return ResourceManager.GetString("StartPage_SqlDevGroup", resourceCulture);
            }
        }
        
        internal static string StoragePage_CompressionTypeColumn {
            get {
                return ResourceManager.GetString("StoragePage_CompressionTypeColumn", resourceCulture);
            }
        }
        
        internal static string StoragePage_FileGroupColumn {
            get {
                return ResourceManager.GetString("StoragePage_FileGroupColumn", resourceCulture);
            }
        }
        
        internal static string StoragePage_PartitionNumberColumn {
            get {
                return ResourceManager.GetString("StoragePage_PartitionNumberColumn", resourceCulture);
            }
        }
        
        internal static string StoragePageDefault {
            get {
                return ResourceManager.GetString("StoragePageDefault", resourceCulture);
            }
        }
        
        internal static string Subject {
            get {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }
        
        internal static string SummaryClustered {
            get {
                return ResourceManager.GetString("SummaryClustered", resourceCulture);
            }
        }
        
        internal static string SummaryFileGroup {
            get {
                return ResourceManager.GetString("SummaryFileGroup", resourceCulture);
            }
        }
        
        internal static string SummaryFillFactor {
            get {
                return ResourceManager.GetString("SummaryFillFactor", resourceCulture);
            }
        }
        
        internal static string SummaryForAppRoles {
            get {
                return ResourceManager.GetString("SummaryForAppRoles", resourceCulture);
            }
        }
        
        internal static string SummaryForLogins {
            get {
                return ResourceManager.GetString("SummaryForLogins", resourceCulture);
            }
        }
        
        internal static string SummaryForRoles {
            get {
                return ResourceManager.GetString("SummaryForRoles", resourceCulture);
            }
        }
        
        internal static string SummaryForUsers {
            get {
                return ResourceManager.GetString("SummaryForUsers", resourceCulture);
            }
        }
        
        internal static string SummarySystemNamed {
            get {
                return ResourceManager.GetString("SummarySystemNamed", resourceCulture);
            }
        }
        
        internal static string SystemDatabases {
            get {
                return ResourceManager.GetString("SystemDatabases", resourceCulture);
            }
        }
        
        internal static string TargetService {
            get {
                return ResourceManager.GetString("TargetService", resourceCulture);
            }
        }
        
        internal static string TSql {
            get {
                return ResourceManager.GetString("TSql", resourceCulture);
            }
        }
        
        internal static string UnknownDatabase {
            get {
                return ResourceManager.GetString("UnknownDatabase", resourceCulture);
            }
        }
        
        internal static string UserDetails {
            get {
                return ResourceManager.GetString("UserDetails", resourceCulture);
            }
        }
        
        internal static string Validation {
            get {
                return ResourceManager.GetString("Validation", resourceCulture);
            }
        }
        
        internal static string VerificationFailedMessage {
            get {
                return ResourceManager.GetString("VerificationFailedMessage", resourceCulture);
            }
        }
        
        internal static string VerificationMark {
            get {
                return ResourceManager.GetString("VerificationMark", resourceCulture);
            }
        }
        
        internal static string XmlIndexColumnsWarning {
            get {
                return ResourceManager.GetString("XmlIndexColumnsWarning", resourceCulture);
            }
        }
        
        internal static string XmlSchemaCollectionName {
            get {
                return ResourceManager.GetString("XmlSchemaCollectionName", resourceCulture);
            }
        }
        
        internal static string XmlSchemaCollectionSchemaName {
            get {
                return ResourceManager.GetString("XmlSchemaCollectionSchemaName", resourceCulture);
            }
        }
    }
}
