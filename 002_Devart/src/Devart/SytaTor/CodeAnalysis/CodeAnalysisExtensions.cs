/*
 * Turns ErrorCategory and CodeAnalysisRuleGroup values into strings taken from CodeAnalysisSR, one
 * string per listed value. Each method is a plain switch with no shared state. The two enums
 * handle an unlisted value differently: an ErrorCategory outside the three cases yields null,
 * while an unlisted rule group throws ArgumentException.
 */
using System;

using Devart.Shell;
using Devart.SytaTor;

namespace Devart.SytaTor.CodeAnalysis
{
  public static class CodeAnalysisExtensions
  {
    public static string GetDisplayText(this ErrorCategory value)
    {
      switch(value)
      {        
        case ErrorCategory.Error:
          return CodeAnalysisSR.EditRuleProfileDialog_Error;
        case ErrorCategory.Hint:
          return CodeAnalysisSR.EditRuleProfileDialog_Hint;
        case ErrorCategory.Warning:
          return CodeAnalysisSR.EditRuleProfileDialog_Warning;
      }
      // Any other ErrorCategory value falls through to here, including one cast from an undefined
      // integer, so callers must be ready for null.
      return null;
    }
    
    public static string GetDisplayText(this CodeAnalysisRuleGroup value)
    {
      switch (value)
      {
        case CodeAnalysisRuleGroup.BestPractice:
          return CodeAnalysisSR.EditRuleProfileDialog_BestPractice;
        case CodeAnalysisRuleGroup.Performance:
          return CodeAnalysisSR.EditRuleProfileDialog_Performance;
        case CodeAnalysisRuleGroup.Deprecated:
          return CodeAnalysisSR.EditRuleProfileDialog_Deprecated;
        default:
          // An unlisted group throws rather than returning null, unlike the ErrorCategory overload
          // above.
          throw new System.ArgumentException();
      }      
    }

    /// <summary>
    /// Covers the same three groups as GetDisplayText but returns their description strings, so a
    /// group added to the enum has to be listed in both switches.
    /// </summary>
    public static string GetDescriptionText(this CodeAnalysisRuleGroup value)
    {
      switch(value)
      {
        case CodeAnalysisRuleGroup.BestPractice:          
          return CodeAnalysisSR.EditRuleProfileDialog_BestPracticeDescription;                    
        case CodeAnalysisRuleGroup.Performance:          
          return CodeAnalysisSR.EditRuleProfileDialog_PerformanceDescription;
        case CodeAnalysisRuleGroup.Deprecated:          
          return CodeAnalysisSR.EditRuleProfileDialog_DeprecatedDescription;        
        default:
          throw new System.ArgumentException();          
      }
    }     
  }
}
