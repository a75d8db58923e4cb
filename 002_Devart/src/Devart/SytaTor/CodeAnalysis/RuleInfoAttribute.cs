/*
 * Attaches rule metadata to a property or field: an identifier, a rule group, a default error
 * category and an optional analyzer type. All four values are set only through a constructor, and
 * their setters are private, so they cannot change after construction.
 */
using System;

namespace Devart.SytaTor.CodeAnalysis
{
	/// <summary>
	/// AllowMultiple = false limits each member to a single instance of this attribute.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Property | global::System.AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public class RuleInfoAttribute : global::System.Attribute
	{
		public string RuleId
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.ruleId;
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private set
			{
				this.ruleId = value;
			}
		}

		/// <summary>
		/// Holds the category passed to the four-argument constructor; the three-argument
		/// constructor leaves it at default(ErrorCategory), the enum member whose underlying value
		/// is zero.
		/// </summary>
		public global::Devart.Shell.ErrorCategory DefaultStatus
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.defaultStatus;
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private set
			{
				this.defaultStatus = value;
			}
		}

		public global::Devart.SytaTor.CodeAnalysis.CodeAnalysisRuleGroup Group
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.group;
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private set
			{
				this.group = value;
			}
		}

		/// <summary>
		/// Is either null or a type assignable to ICodeAnalyzer, because the constructor rejects
		/// any other type.
		/// </summary>
		public global::System.Type AnalyzerType
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.analyzerType;
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private set
			{
				this.analyzerType = value;
			}
		}

		/// <summary>
		/// Delegates to the four-argument constructor, passing default(ErrorCategory) as the
		/// category.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public RuleInfoAttribute(string ruleId, CodeAnalysisRuleGroup group, global::System.Type analyzerType)
			: this(ruleId, group, default(global::Devart.Shell.ErrorCategory), analyzerType)
		{
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public RuleInfoAttribute(string ruleId, CodeAnalysisRuleGroup group, global::Devart.Shell.ErrorCategory category, global::System.Type analyzerType)
		{
			// A null analyzer type passes this check. Any other type must implement or derive from
			// ICodeAnalyzer; for example, typeof(string) throws ArgumentException before any
			// property is set. ruleId is stored without a null check.
			if (analyzerType != null && !typeof(ICodeAnalyzer).IsAssignableFrom(analyzerType))
			{
				throw new global::System.ArgumentException();
			}
			this.RuleId = ruleId;
			this.Group = group;
			this.AnalyzerType = analyzerType;
			this.DefaultStatus = category;
		}

		private string ruleId;

		private global::Devart.Shell.ErrorCategory defaultStatus;

		private global::Devart.SytaTor.CodeAnalysis.CodeAnalysisRuleGroup group;

		private global::System.Type analyzerType;
	}
}
