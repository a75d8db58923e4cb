using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Devart.Shell;
using Devart.SytaTor.CodeAnalysis.SqlServer;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Represents a set of code analysis rules. Each rule is a property marked with
    /// <see cref="RuleInfoAttribute"/>; its display name and description tell what it checks.
    /// </summary>
    public class CodeAnalysisProfile
    {
        public CodeAnalysisProfile()
        {
            Name = "Default";
        }

        public string Name { get; set; }

        [RuleInfo("BP001", CodeAnalysisRuleGroup.BestPractice, ErrorCategory.Hint, typeof(SelectAllColumnsAnalyzer))]
        [DisplayName("SELECT * is used")]
        [Description("List the columns that the query needs instead of *: the result then does not change when the table does, and no column is read for nothing.")]
        public CodeAnalysisRule SelectAllColumns { get; set; }

        [RuleInfo("PF001", CodeAnalysisRuleGroup.Performance, ErrorCategory.Warning, typeof(LeadingWildcardAnalyzer))]
        [DisplayName("LIKE pattern starts with a wildcard")]
        [Description("A LIKE pattern that starts with % or _ can't be looked up in an index: the whole index or table is scanned.")]
        public CodeAnalysisRule LeadingWildcard { get; set; }

        [RuleInfo("DEP001", CodeAnalysisRuleGroup.Deprecated, ErrorCategory.Warning, typeof(DeprecatedDataTypeAnalyzer))]
        [DisplayName("TEXT, NTEXT or IMAGE data type is used")]
        [Description("TEXT, NTEXT and IMAGE are deprecated: use VARCHAR(MAX), NVARCHAR(MAX) and VARBINARY(MAX).")]
        public CodeAnalysisRule DeprecatedDataType { get; set; }

        /// <summary>
        /// Sets every rule to a new one, enabled, with the default status of its description.
        /// </summary>
        public void SetDefaults()
        {
            foreach (PropertyInfo property in RuleProperties)
            {
                var info = (RuleInfoAttribute)property.GetCustomAttribute(typeof(RuleInfoAttribute), true);
                var optionInfo = new OptionInfo(property);
                property.SetValue(this, new CodeAnalysisRule(info, optionInfo.DisplayName, optionInfo.Description));
            }
        }

        /// <summary>
        /// Calls the callback for each rule in turn until it returns false.
        /// </summary>
        public void EnumRules(Func<CodeAnalysisRule, OptionInfo, bool> callback)
        {
            foreach (PropertyInfo property in RuleProperties)
            {
                if (!callback((CodeAnalysisRule)property.GetValue(this), new OptionInfo(property)))
                    break;
            }
        }

        /// <summary>
        /// Gets the rules that the predicate accepts.
        /// </summary>
        public List<CodeAnalysisRule> GetRules(Func<CodeAnalysisRule, OptionInfo, bool> predicate)
        {
            var rules = new List<CodeAnalysisRule>();
            EnumRules((rule, optionInfo) =>
            {
                if (predicate(rule, optionInfo))
                    rules.Add(rule);
                return true;
            });
            return rules;
        }

        public override string ToString()
        {
            return Name;
        }

        private IEnumerable<PropertyInfo> RuleProperties
        {
            get { return GetType().GetProperties().Where(p => p.IsDefined(typeof(RuleInfoAttribute), true)); }
        }
    }
}
