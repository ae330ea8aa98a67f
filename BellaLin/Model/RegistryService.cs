/*
 * Looks up a version string in the local machine registry and, when the lookup yields nothing,
 * falls back to the file version of the executing assembly. GetRegistryValueData turns every
 * failure into an empty string, which GetBarcodeUtilityVersion takes as its cue to fall back.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Reflection;

namespace BellaLin.Model
{
    internal class RegistryService
    {
        /// <summary>
        /// Barcode Utilityのバージョンを取得する
        /// </summary>
        /// <returns></returns>
        public string GetBarcodeUtilityVersion()
        {
            var registry = GetRegistryValueData(Registry.LocalMachine, @"SOFTWARE\Rendatix\BellaLin", "Version");

            if (string.IsNullOrEmpty(registry))
            {
                return System.Reflection.Assembly.GetExecutingAssembly()
                .GetCustomAttribute<System.Reflection.AssemblyFileVersionAttribute>().Version;
            }
            return registry;
        }

        /// <summary>
        /// レジストリから値を取得する
        /// </summary>
        /// <param name="rootKey">ハイブ</param>
        /// <param name="subKey">サブキー</param>
        /// <param name="valueName">値の名前</param>
        /// <returns>値(取得できなかった場合は空文字列)</returns>
        private string GetRegistryValueData(RegistryKey rootKey, string subKey, string valueName)
        {
            try
            {
                using (var regkey = rootKey.OpenSubKey(subKey))
                {
                    // OpenSubKey gives null for a missing key, and the name check keeps an absent
                    // value from reaching GetValue. Both cases, like any exception, return an
                    // empty string.
                    if (regkey != null && regkey.GetValueNames().Contains(valueName))
                    {
                        return regkey.GetValue(valueName).ToString();
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
