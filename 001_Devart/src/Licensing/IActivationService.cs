using System.ServiceModel;

namespace Licensing
{
	/// <summary>
	/// The activation server's contract. The first request byte tells the kind: 0 activates, 1
	/// confirms a session, 2 releases it; a reply starting with 1 is a refusal.
	/// </summary>
	[ServiceContract]
	public interface IActivationService
	{
		[OperationContract]
		byte[] Activate(byte[] request);
	}
}
