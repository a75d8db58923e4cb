namespace Devart.SytaTor
{
  public static partial class SytaTorUtils
  {
    /// <summary>The image id of an object type (of its node and of the collection of its objects).</summary>
    public static int GetImageByType(string objectType)
    {
      switch (objectType)
      {
        case "Login":
          return 1415;
        case "User":
          return 1400;
        case "DatabaseRole":
          return 1403;
        case "ApplicationRole":
          return 1417;
        case "Schema":
          return 1040;
        case "SqlDatabaseSecurity":
        case "Database":
          return 1000;
        default:
          return 1600;
      }
    }
  }
}
