/*
 * Wraps another exception, reusing its message and keeping it as the inner exception.
 */
using System;

namespace VersionControlErrors {
  internal class VersionControlFailure : Exception {
    public VersionControlFailure(Exception innerException) :
      base(innerException.Message, innerException) {
    }
  }
}
