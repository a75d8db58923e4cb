/*
 * Enumerates six ways a SQL Server database user can be defined.
 */
namespace Devart.SytaTor.Security.SqlServer
{
  internal enum SqlUserType
  {
    WithLogin,
    WithoutLogin,
      FromCertificate,
      FromAsymmetricKey,
      WindowsUser,
      WithPassword
    }
}
