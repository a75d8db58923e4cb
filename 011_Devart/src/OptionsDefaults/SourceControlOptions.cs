namespace OptionsDefaults
{
	#region Namespaces

	using Devart.SytaTor;
	using Devart.SytaTor.Compare;
	using Devart.SytaTor.SourceControl;
	using Devart.Shell;

	#endregion

	/// <summary>
	/// Хранит настройки для SQL SourceControl
	/// </summary>
	internal class SourceControlOptions : SourceControlOptionsBase
	{
		#region Constructors and destructors

		/// <summary>
		/// Конструктор SourceControlOptions
		/// </summary>
		public SourceControlOptions(IIocContainer container)
		{
			// The options object is shared from the comparison service's container, so defaults
			// set here change that shared instance.
			SchemaComparisonOptions = container.Resolve<IComparisonService>().Container.Resolve<ISchemaComparisonOptions>();
			// Applied in the constructor as well, so the SQL values hold even before SetDefaults
			// is ever called.
			ApplySqlDefaults();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Устанавливает значения всех свойств по умолчанию
		/// </summary>
		public override void SetDefaults()
		{
			// Base defaults run first, then the SQL values overwrite any keys they share.
			base.SetDefaults();
			ApplySqlDefaults();
		}

		/// <summary>
		/// Устанавливает значения всех свойств по умолчанию
		/// </summary>
		private void ApplySqlDefaults()
		{
			// The option keys are plain strings, so a misspelled key is not caught at compile
			// time.
			SchemaComparisonOptions.SetValue("SynchronizeType", SynchronizeType.Schema);
			SchemaComparisonOptions.SetValue("CanSqlExecutorAddError", false);
			SchemaComparisonOptions.SetValue("IgnoreComments", false);
			SchemaComparisonOptions.SetValue("IgnoreCase", true);
			SchemaComparisonOptions.SetValue("QuoteObjectNames", true);
			SchemaComparisonOptions.SetValue("BackupDatabase", false);
		}

		#endregion
	}
}
