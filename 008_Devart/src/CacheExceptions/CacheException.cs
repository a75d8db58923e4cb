/*
 * Defines the exception type the cache code throws, always carrying the underlying error as its
 * inner exception.
 */
using System;
using Devart.Shell;

namespace CacheExceptions
{
  internal class CacheException : MessageException
  {
    #region Constructor

    public CacheException(string message, Exception innerException)
      : base(message, innerException)
    { }

    #endregion
  }
}
