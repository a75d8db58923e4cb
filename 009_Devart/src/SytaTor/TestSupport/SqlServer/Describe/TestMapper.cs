/*
 * Subclasses the server object mapper only to give the base class one fixed identifier string.
 */
using Devart.SytaTor.Repository.Describe;
using Devart.Shell;

namespace Devart.SytaTor.TestSupport.SqlServer.Describe
{
	internal class TestMapper : ServerObjectMapper
	{
		public TestMapper(IIocContainer container, IDbObjectSourceConnection connection)
		: base(container, connection) {
		}

		protected override string ReaderProviderId {
			get {
				// A hard-coded constant, so every instance returns the same value.
				return "DBF94667-B96B-4D63-9919-187D05CBF4B8";
			}
		}
	}
}
