namespace Devart.SytaTor
{
	/// <summary>
	/// The licence check that guarded documents, repositories and wizards make when they are created.
	/// </summary>
	public static class TrialChecks
	{
		/// <summary>
		/// Throws a LicenseException unless the program holds a licence that passed validation.
		/// </summary>
		public static void Check()
		{
			Licensing.ActivationLicenseProvider.CheckValidated(typeof(TrialChecks));
		}
	}
}
