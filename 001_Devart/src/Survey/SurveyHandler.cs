/*
 * Checks whether the current user qualifies for a survey whose id is not yet in the per-user
 * registry list, and if so creates a handler for it. ProcessResult can open the survey URL, runs
 * the caller's action, then adds the survey id to that list.
 */
using ay;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Survey
{
    public partial class SurveyHandler
    {
        private const string RegistryKeyPart = "SOFTWARE\\Devart\\sytaTor Common Settings\\";
        private const string RegistryPropertyName = "Surveys";
        private readonly SurveyInfo surveyInfo;

        public static void CheckActiveSurveys()
        {
            SurveyInfo survey = new SurveyInfo();
            if (!survey.IsSuitableUser())
                return;

            // Stays null if the registry read fails; the null-conditional check below is then not
            // true, so the handler is still created.
            HashSet<string> surveys = null;
            try
            {
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(RegistryKeyPart))
                {
                    surveys = new HashSet<string>((rk.GetValue(RegistryPropertyName, Array.Empty<string>()) as string[]) ?? Array.Empty<string>());
                }
            }
            catch { }

            if ((surveys?.Contains(survey.GetSurveyId()) == true))
                return;

            SurveyHandler handler = new SurveyHandler(survey);
        }

        private void ProcessResult(bool openUrl, Action action)
        {
            try
            {
                if (openUrl)
                    System.Diagnostics.Process.Start(surveyInfo.GetSurveyUrl());
                action();
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(RegistryKeyPart))
                {
                    // The set drops a duplicate id, so an id is stored only once; an exception
                    // from the URL, the action or the registry skips this write.
                    HashSet<string> surveys = new HashSet<string>((rk.GetValue(RegistryPropertyName, Array.Empty<string>()) as string[]) ?? Array.Empty<string>()) { surveyInfo.GetSurveyId() };
                    rk.SetValue(RegistryPropertyName, surveys.ToArray(), RegistryValueKind.MultiString);
                }
            }
            catch { }
        }
    }
}
