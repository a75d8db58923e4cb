using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Devart.SytaTor {
  /// <summary>
  ///   A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
  [DebuggerNonUserCodeAttribute()]
  public class CodeAnalysisSR {
    
    private static System.Resources.ResourceManager resourceMan;
    
    private static System.Globalization.CultureInfo resourceCulture;
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal CodeAnalysisSR() {
    }
    
    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public static System.Resources.ResourceManager ResourceManager {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        if (object.ReferenceEquals(resourceMan, null)) {
          System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Devart.SytaTor.CodeAnalysisSR", typeof(CodeAnalysisSR).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }
    
    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public static System.Globalization.CultureInfo Culture {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return resourceCulture;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        resourceCulture = value;
      }
    }
    
    public static string AnalyzeCmdText {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("AnalyzeCmdText", resourceCulture);
      }
    }
    
    public static string AnalyzeCmdToolTip {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("AnalyzeCmdToolTip", resourceCulture);
      }
    }
    
    public static string AnalyzeCompleteOutputMessage {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("AnalyzeCompleteOutputMessage", resourceCulture);
      }
    }
    
    public static string AnalyzeTextMessage {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("AnalyzeTextMessage", resourceCulture);
      }
    }
    
    public static string CodeAnalysisCommonOptionPage {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("CodeAnalysisCommonOptionPage", resourceCulture);
      }
    }
    
    public static string CodeAnalysisProfileOptionsPage_HeaderText {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("CodeAnalysisProfileOptionsPage_HeaderText", resourceCulture);
      }
    }
    
    public static string DocumentationLink {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("DocumentationLink", resourceCulture);
      }
    }
    
    public static string EditRuleProfileDialog_BestPractice {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("EditRuleProfileDialog_BestPractice", resourceCulture);
      }
    }
    
    public static string EditRuleProfileDialog_BestPracticeDescription {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("EditRuleProfileDialog_BestPracticeDescription", resourceCulture);
      }
    }
    
    public static string EditRuleProfileDialog_CaptionFeatureName {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("EditRuleProfileDialog_CaptionFeatureName", resourceCulture);
      }
    }
    
    public static string EditRuleProfileDialog_Deprecated {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("EditRuleProfileDialog_Deprecated", resourceCulture);
      }
    }
    
    public static string EditRuleProfileDialog_DeprecatedDescription {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("EditRuleProfileDialog_DeprecatedDescription", resourceCulture);
      }
    }
    
    public static string EditRuleProfileDialog_Error {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("EditRuleProfileDialog_Error", resourceCulture);
      }
    }
    
    public static string EditRuleProfileDialog_Hint {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("EditRuleProfileDialog_Hint", resourceCulture);
      }
    }
    
    public static string EditRuleProfileDialog_Performance {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("EditRuleProfileDialog_Performance", resourceCulture);
      }
    }
    
    public static string EditRuleProfileDialog_PerformanceDescription {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("EditRuleProfileDialog_PerformanceDescription", resourceCulture);
      }
    }
    
    public static string EditRuleProfileDialog_UndefinedStatus {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("EditRuleProfileDialog_UndefinedStatus", resourceCulture);
      }
    }
    
    public static string EditRuleProfileDialog_Warning {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("EditRuleProfileDialog_Warning", resourceCulture);
      }
    }
    
    public static string UserSettings_CodeAnalysisCaption {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("UserSettings_CodeAnalysisCaption", resourceCulture);
      }
    }
    
    public static string UserSettings_CodeAnalysisDescription {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("UserSettings_CodeAnalysisDescription", resourceCulture);
      }
    }
    
    public static string UserSettings_CodeAnalysisProfilesCaption {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("UserSettings_CodeAnalysisProfilesCaption", resourceCulture);
      }
    }
    
    public static string UserSettings_CodeAnalysisProfilesDescription {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return ResourceManager.GetString("UserSettings_CodeAnalysisProfilesDescription", resourceCulture);
      }
    }
  }
}
