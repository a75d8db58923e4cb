using System;
using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Represents a rule of a code analysis profile: what it checks, whether it is enabled and the
    /// category of its findings.
    /// </summary>
    public class CodeAnalysisRule : ICodeAnalysisRule
    {
        /// <summary>
        /// Prefix of the help keywords of the rules.
        /// </summary>
        public const string KeywordPrefix = "Devart.SytaTor.CodeAnalysis.Rules.";

        /// <summary>
        /// Initializes a new enabled rule with the default status of its description.
        /// </summary>
        /// <param name="info">The rule description.</param>
        /// <param name="name">The rule name.</param>
        /// <param name="description">The text that tells what the rule checks.</param>
        public CodeAnalysisRule(RuleInfoAttribute info, string name, string description)
        {
            Id = info.RuleId;
            Group = info.Group;
            AnalyzerType = info.AnalyzerType;
            Status = info.DefaultStatus;
            Name = name;
            Description = description;
            Enabled = true;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public CodeAnalysisRuleGroup Group { get; private set; }

        /// <summary>
        /// Gets the type of the analyzer that looks for the findings of the rule.
        /// </summary>
        public Type AnalyzerType { get; private set; }

        public bool Enabled { get; set; }

        public ErrorCategory Status { get; set; }

        /// <summary>
        /// Gets the help keyword of the rule.
        /// </summary>
        public string Keyword
        {
            get { return KeywordPrefix + Id; }
        }

        /// <summary>
        /// Gets the index of the rule's topic in a help file; no help file ships with this program.
        /// </summary>
        public int HelpIndex { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
