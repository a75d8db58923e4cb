/*
 * Registers SourceControlOptions as the single shared ISourceControlService implementation in the
 * container.
 */
using Devart.Shell;
using SourceControlSettings;

namespace Devart.SytaTor.SourceControl {
  public class IocModuleRegistration : IIocModuleRegistration {
    public void Register(IIocContainerBuilder builder) {
      builder.RegisterSingletone<SourceControlOptions, ISourceControlService>();
    }
  }
}
