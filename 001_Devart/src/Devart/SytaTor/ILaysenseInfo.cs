namespace Devart.SytaTor
{
	/// <summary>
	/// Product information that checks the licence before a guarded job runs.
	/// </summary>
	public interface ILaysenseInfo
	{
		/// <summary>
		/// Throws a LicenseException unless the program holds a licence that passed validation.
		/// </summary>
		/// <param name="level">The level the job asks for (the callers pass 0 or 10); every level
		/// needs the validated licence.</param>
		void ValidateLaysense(int level);
	}
}
