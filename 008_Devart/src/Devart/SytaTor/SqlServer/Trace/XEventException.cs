using System;

namespace Devart.SytaTor.SqlServer.Trace
{
  /// <summary>
  /// The server's extended events data could not be read as expected.
  /// </summary>
  [Serializable]
  internal class XEventException : Exception
  {
    public XEventException(string message)
      : base(message)
    {
    }
  }
}
