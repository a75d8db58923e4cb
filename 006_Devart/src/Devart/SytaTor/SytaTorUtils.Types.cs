namespace Devart.SytaTor
{
	public static partial class SytaTorUtils
	{
		/// <summary>The display name of an object type (of its objects when plural); the type itself when there's none.</summary>
		public static string GetStringResourceByType(string objectType, bool plural)
		{
			return DbStringsRes.ResourceManager.GetString((plural ? "ObjectTypes_" : "ObjectType_") + objectType) ?? objectType;
		}

		/// <summary>The id of the image of an object type.</summary>
		public static int GetImageByType(string objectType)
		{
			return DbObjectNodeImages.Instance.GetImageId(objectType);
		}
	}
}
