namespace SystemObjectRemovers
{
	#region Namespaces
	using System;
	using Devart.SytaTor;
	using Devart.SytaTor.SourceControl;

	#endregion

	/// <summary>
	/// Предоставляет методы для удаления системных объектов
	/// </summary>
	internal class SystemObjectRemover : ISystemObjectRemover
	{
		#region Methods

		/// <summary>
		/// Создает делегат для удаления системных объектов
		/// </summary>
		public Predicate<IDbObject> CreateSystemObjectRemover()
		{
			// The delegate is a static method, so every returned predicate behaves the same and
			// holds no state.
			return IsSystemObject;
		}

		#endregion
		
		#region Helper methods

		/// <summary>
		/// Определяет, является ли объект DbObject системным
		/// </summary>
		/// <param name="dbObject">Объект DbObject</param>
		/// <returns>True для системных объектов, иначе false</returns>
		private static bool IsSystemObject(IDbObject dbObject)
		{
			// Because && binds before ||, only dbo must be a Schema; any object named guest counts
			// as system, whatever its type.
			if (dbObject.ObjectType == "Schema" && dbObject.Name.Equals("dbo", StringComparison.OrdinalIgnoreCase)
				|| dbObject.Name.Equals("guest", StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			// Anything not matched by name falls back to the object's own IsSystem flag.
			return dbObject.IsSystem;

		}
		#endregion
	}
}
