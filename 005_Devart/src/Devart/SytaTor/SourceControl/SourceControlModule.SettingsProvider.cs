/*
 * Create the options of the source control module on demand: each method maps one fixed id to a
 * new option group or page and throws ArgumentException carrying the id for any other id.
 */
using Devart.Shell;
using Devart.Shell.Utils;
using System;
using System.Runtime.CompilerServices;

namespace Devart.SytaTor.SourceControl {
    partial class SourceControlModule {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IOptionGroup CreateOptionGroup(string id) {
            if (id == "SourceControl")
                return new GlobalSourceControlOptions();
            throw new ArgumentException(id);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IOptionPage CreateOptionPage(string id) {
            if (id == "SourceControlGeneralPage")
                return new SourceControlOptionsPage();
            throw new ArgumentException(id);
        }
    }
}
