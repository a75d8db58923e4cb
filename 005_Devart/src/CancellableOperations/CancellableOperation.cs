/*
 * Base type that holds one CancellationToken, read and replaced through a public getter and
 * setter.
 */
using System.Threading;

namespace CancellableOperations
{
  abstract class CancellableOperation
  {
    /// <summary>
    /// Equals CancellationToken.None until SetCancellationToken is called.
    /// </summary>
    private CancellationToken fCancellation;

    public CancellationToken GetCancellationToken()
    {
      return fCancellation;
    }

    public void SetCancellationToken(CancellationToken cancellation)
    {
      fCancellation = cancellation;
    }

    protected CancellableOperation()
    {
    }
  }
}
