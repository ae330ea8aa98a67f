/*
 * Keeps four GUI switches as static strings and stores them in the GUISettings section of
 * Setting.ini through the Win32 private-profile functions. The folder of that file comes from
 * GetInstallPath, which reads bcuinfo.inf beside the executable on every call. LoadIni fills the
 * fields from the file or, when it is missing, writes the defaults; Save writes the fields back,
 * so callers change the fields and then call Save.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace BellaLin.Models.Util
{
    public class IniUtil
    {
        /// <summary>
        /// These initial values stand until LoadIni finds the file or a caller assigns them.
        /// </summary>
        public static string start = "yes";
        public static string barOption = "no";
        public static string metaInfo = "no";
        public static string conditionEnable = "no";

        public static string defaultInstallPath = "C:\\DorneDex\\";
        public static string installPathFileName = "bcuinfo.inf";

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern long GetPrivateProfileString(
            string section,
            string key,
            string def,
            StringBuilder retVal,
            int size,
            string filePath);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern long WritePrivateProfileString(
            string section,
            string key,
            string val,
            string filePath);

        public static void LoadIni()
        {
            // Path.Combine adds a separator when the install path read from bcuinfo.inf has no
            // trailing one.
            var iniFilePath = Path.Combine(GetInstallPath(), "Setting.ini");

            if (File.Exists(iniFilePath))
            {
                start = GetValue("GUISettings", "001start", "yes", iniFilePath);
                barOption = GetValue("GUISettings", "visible_barcode_option", "no", iniFilePath);
                metaInfo = GetValue("GUISettings", "visible_meta_info", "no", iniFilePath);
                conditionEnable = GetValue("GUISettings", "visible_condition_enable", "no", iniFilePath);
            }
            else
            {
                // The file is missing, so writing the defaults creates it; the fields keep their
                // current values.
                WritePrivateProfileString("GUISettings", "001start", "yes", iniFilePath);
                WritePrivateProfileString("GUISettings", "visible_barcode_option", "no", iniFilePath);
                WritePrivateProfileString("GUISettings", "visible_meta_info", "no", iniFilePath);
                WritePrivateProfileString("GUISettings", "visible_condition_enable", "no", iniFilePath);
            }
        }

        public static void Save()
        {
            var iniPath = Path.Combine(GetInstallPath(), "Setting.ini");
            WritePrivateProfileString("GUISettings", "001start", start, iniPath);
            WritePrivateProfileString("GUISettings", "visible_barcode_option", barOption, iniPath);
            WritePrivateProfileString("GUISettings", "visible_meta_info", metaInfo, iniPath);
            WritePrivateProfileString("GUISettings", "visible_condition_enable", conditionEnable, iniPath);
        }

        public static string GetValue(string Section, string Key, string defaultText, string iniFilePath)
        {
            if (File.Exists(iniFilePath))
            {
                var s = new StringBuilder(1024);
                // Values longer than 1023 characters are cut to fit the 1024-character buffer; a
                // key or section absent from the file gives defaultText.
                GetPrivateProfileString(Section, Key, defaultText, s, 1024, iniFilePath);
                return s.ToString();
            }

            // A missing file returns the default without calling into kernel32.
            return defaultText;
        }

        public static string GetInstallPath()
        {
            try
            {
                // The install path is the first line of bcuinfo.inf; an empty file gives the
                // default.
                using (var reader =
                    new StreamReader(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\" +
                                     installPathFileName))
                {
                    return reader.ReadLine() ?? defaultInstallPath;
                }
            }
            catch (Exception)
            {
                // A missing or unreadable bcuinfo.inf, or any other error, also falls back to the
                // default folder.
                return defaultInstallPath;
            }
        }
    }
}
