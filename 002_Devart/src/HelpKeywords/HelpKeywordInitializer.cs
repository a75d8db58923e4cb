/*
 * Registers help keywords with CommonHelpKeywords, but only when the shell reports Visual Studio.
 * There is a fixed set for the profile option dialogs and one entry for each rule found in a
 * defaulted CodeAnalysisProfile. Each keyword goes into two tables, one mapping it to a number and
 * one to a web page name. The rule helpers look up a rule's keyword to show help or to get a help
 * URL through ServiceManager.Help.
 */
using System.Collections;
using System.Collections.Generic;

using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Controls;
using Devart.Shell.Utils;
using Devart.SytaTor;
using Devart.SytaTor.CodeAnalysis;

namespace HelpKeywords
{
internal sealed class HelpKeywordInitializer
{
    /// <summary>
    /// Every member is static, so the private constructor keeps the class from being instantiated.
    /// </summary>
    private HelpKeywordInitializer()
    {
    }

    public static readonly string ProfilesHelpKeyword = "Devart.SytaTor.CodeAnalysis.Options.Profiles";
    public static readonly string EditProfileHelpKeyword = "Devart.SytaTor.CodeAnalysis.Options.EditProfile";
    public static readonly string NewProfileHelpKeyword = "Devart.SytaTor.CodeAnalysis.Options.NewProfile";

    internal static void InitializeHelpKeywords()
    {
      if(ServiceManager.Shell.IdeType != Devart.Shell.IdeType.VisualStudio)
        return;

      var keywordTable = new Hashtable
      {                
        { ProfilesHelpKeyword, 166 },
        { EditProfileHelpKeyword, 395 },
        { NewProfileHelpKeyword, 320 },        
      };
      CommonHelpKeywords.AddKeywordTable(keywordTable);
     
      // Web keywords are registered only after the Visual Studio check, because this private
      // method is reached from nowhere else.
      AddWebKeywords();
    }

    static void AddWebKeywords()
    {
      var webKeywords = new Dictionary<string, string>
      {        
        { ProfilesHelpKeyword, "Profiles_Code_Analysis_Options_Dialog_Box" },
        { EditProfileHelpKeyword, "Edit_Profile_Code_Analysis_Options_Dialog_Box" },
        { NewProfileHelpKeyword, "New_Profile_Code_Analysis_Options_Dialog_Box" },        
      };
      CommonHelpKeywords.AddWebKeywordTable(webKeywords);
    }

    internal static void CollectRuleKeywords(IIocContainer container)
    {
      if(ServiceManager.Shell.IdeType != Devart.Shell.IdeType.VisualStudio)
        return;

      var keywordTable = new Hashtable();
      var webKeywords = new Dictionary<string, string>();

      var profile = container.Resolve<CodeAnalysisProfile>();
      // The resolved profile is reset with SetDefaults before EnumRules walks it, so the collected
      // keywords come from the default rule set.
      profile.SetDefaults();      
      profile.EnumRules((rule, optionInfo) => 
      {
        if(rule != null)
        {            
          var keyword = rule.Keyword;
          if(!string.IsNullOrEmpty(keyword))
          {
            // Both Hashtable.Add and Dictionary.Add throw ArgumentException on a duplicate key, so
            // two rules sharing one keyword would stop the collection here.
            keywordTable.Add(keyword, rule.HelpIndex);
            webKeywords.Add(keyword, rule.Id);            
          }
        }
        // The callback returns true for every rule, including null rules and rules without a
        // keyword.
        return true;
      });

      CommonHelpKeywords.AddKeywordTable(keywordTable);
      CommonHelpKeywords.AddWebKeywordTable(webKeywords);
    }

    internal static string GetRuleKeyword(ICodeAnalysisRule rule)
    {
      CodeAnalysisRule profileRule = rule as CodeAnalysisRule;
      // Only a CodeAnalysisRule carries a keyword; a null rule or any other ICodeAnalysisRule
      // implementation gives null.
      if(profileRule == null)
        return null;
      return profileRule.Keyword;
    }

    internal static void ShowRuleHelp(ICodeAnalysisRule rule)
    {
      var keyword = GetRuleKeyword(rule);
      if(!string.IsNullOrEmpty(keyword))
      {
        ServiceManager.Help.ShowHelpFromF1Keyword(keyword);
      }      
    }

    internal static string GetRuleHelpUrl(ICodeAnalysisRule rule)
    {
      // There is no empty check here, so a null keyword from GetRuleKeyword is passed straight to
      // GetUrlFromKeyword.
      return ServiceManager.Help.GetUrlFromKeyword(GetRuleKeyword(rule));
    }
}
}
