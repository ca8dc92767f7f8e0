/*
 * Resolves localized text for the online-check forms. Each public wrapper fixes the form name, and
 * GetLanguageInfo opens the current language's .resources file, looks up "form.key" and falls back
 * to the caller's default.
 */
using Nova.LCT.GigabitSystem.Common;
using System;
using System.IO;
using System.Resources;

namespace PingBossMain
{
    /// <summary>
    /// 多语言：each form's texts are the entries "form.key" of the language file the forms load;
    /// the default is returned when the file or the key is missing.
    /// </summary>
    public static class PingBossHelper
    {
        public static string GetLanguageInfo_FrmOnLineCheck_Step1(string key, string defaultText)
        {
            return GetLanguageInfo("FrmOnLineCheck_Step1_FaultSelect", key, defaultText);
        }

        public static string GetLanguageInfo_FrmOnLineCheck_Step2(string key, string defaultText)
        {
            return GetLanguageInfo("FrmOnLineCheck_Step2_StartLoading", key, defaultText);
        }

        public static string GetLanguageInfo_FrmOnLineCheck_Step3(string key, string defaultText)
        {
            return GetLanguageInfo("FrmOnLineCheck_Step3_ResultShow", key, defaultText);
        }

        /// <summary>
        /// 诊断结果的文字
        /// </summary>
        public static string GetLanguageInfo_FrmOnLineCheck_Step3String(string key, string defaultText)
        {
            return GetLanguageInfo("FrmOnLineCheck_Step3_ResultString", key, defaultText);
        }

        private static string GetLanguageInfo(string form, string key, string defaultText)
        {
            // Both the folder and the file name come from ConstValue.LangType, which is read on
            // every call, so a language change applies from the next lookup.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lang", ConstValue.LangType, "AllPingBoss2022." + ConstValue.LangType + ".resources");
            if (!File.Exists(file))
            {
                return defaultText;
            }
            // The file is opened and disposed for each lookup; nothing is cached between calls.
            using (ResourceSet set = new ResourceSet(file))
            {
                // GetString gives null for an absent key, which then falls back to the default. A
                // key whose value is not a string throws InvalidOperationException instead.
                return set.GetString(form + "." + key) ?? defaultText;
            }
        }
    }
}
