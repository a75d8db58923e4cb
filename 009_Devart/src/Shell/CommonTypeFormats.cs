/*
 * Declares ten string constants whose values equal their names, giving one shared spelling for
 * format-related keys such as FormatInt, FormatHexString and NullText.
 */
namespace Devart.Shell
{
  internal static class CommonTypeFormats
  {
    public const string FormatInt = "FormatInt";
    public const string FormatFloat = "FormatFloat";
    public const string FormatCurrency = "FormatCurrency";
    public const string FormatBool = "FormatBool";
    public const string FormatDate = "FormatDate";
    public const string FormatTime = "FormatTime";
    public const string FormatDateTime = "FormatDateTime";
    public const string FormatString = "FormatString";
    public const string FormatHexString = "FormatHexString";
    public const string NullText = "NullText";
  }
}
