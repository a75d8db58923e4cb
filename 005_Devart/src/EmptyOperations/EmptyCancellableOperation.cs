/*
 * Concrete CancellableOperation that adds nothing to its base token holder.
 */
using CancellableOperations;

namespace EmptyOperations
{
  class EmptyCancellableOperation : CancellableOperation
  {
    public EmptyCancellableOperation()
    {
    }
  }
}
