using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// The option group "CodeAnalysisProfiles": the code analysis profiles and the active one.
    /// </summary>
    internal class CodeAnalysisProfileOptionGroup : ProfileOptionGroup
    {
        private readonly IIocContainer container;

        public CodeAnalysisProfileOptionGroup(IIocContainer container)
            : base("CodeAnalysisProfiles")
        {
            this.container = container;
            SetDefaults();
        }

        /// <summary>
        /// Leaves one profile, with the default rules, and makes it the active one.
        /// </summary>
        public override void SetDefaults()
        {
            var profile = container.Resolve<CodeAnalysisProfile>();
            profile.SetDefaults();
            Profiles.Clear();
            Profiles.Add(profile);
            ActiveProfile = profile;
        }
    }
}
