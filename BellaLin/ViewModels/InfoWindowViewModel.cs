using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using BellaLin.Views;

namespace BellaLin.ViewModels
{
    public class InfoWindowViewModel : Livet.ViewModel
    {

        /// <summary>
        /// Every attribute lookup in this class uses this assembly.
        /// </summary>
        Assembly _Assembly = Assembly.GetExecutingAssembly();

        #region public Command Properties

        /// <summary>
        /// コマンドOK
        /// ReactivePropertyでの呼び出し
        /// </summary>
        public Reactive.Bindings.ReactiveCommand CommandOK { get; } = new Reactive.Bindings.ReactiveCommand();

        #endregion
        #region public Construction
        public InfoWindowViewModel()
        {
            this.CommandOK.Subscribe(this.CloseView);
        }
        #endregion

        #region public properties
        /// <summary>
        /// Built on each read, so the registry is queried whenever the binding reads it.
        /// </summary>
        public string Name
        {
            get
            {
                /* アプリケーションのバージョン */
                return this.GetProductName() + " Version " + this.GetFileVersion();
            }
        }
        public string Copyright
        {
            get
            {
                return this.GetCopyright();
            }
        }
        #endregion

        #region Helper
        /// <summary>
        /// プロダクト名の文字列生成
        /// AssemblyProductを参照
        /// </summary>
        /// <returns>プロダクト名</returns>
        private string GetProductName()
        {
            var attribute = (AssemblyProductAttribute)this._Assembly.GetCustomAttribute(typeof(AssemblyProductAttribute));
            return attribute.Product;
        }

        /// <summary>
        /// ファイルバージョンの文字列生成
        /// FileVersionAttributeを参照
        /// </summary>
        /// <returns>ファイルバージョン</returns>
        private string GetFileVersion()
        {
            // インストーラのバージョンを取得する
            try
            {
                string keyName = string.Empty;
                // On a 64-bit OS the key is looked up under Wow6432Node, where Windows redirects
                // the entries of 32-bit installers.
                if (Environment.Is64BitOperatingSystem)
                {
                    keyName = @"SOFTWARE\Wow6432Node\Examplesoft\" + "BellaLin";
                }
                else
                {
                    keyName = @"SOFTWARE\Examplesoft\" + "BellaLin";
                }

                using (Microsoft.Win32.RegistryKey rkIns = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName))
                {
                    // OpenSubKey returns null when the key is absent. That case and a missing
                    // Version value both fall through to the assembly attribute.
                    if (rkIns != null)
                    {
                        if (rkIns.GetValueNames().Contains("Version"))
                        {
                            return rkIns.GetValue("Version").ToString();
                        }
                    }
                }

                // インストーラのバージョンが取得できない場合は設定ファイルからバージョン情報を取得
                var attribute = (AssemblyFileVersionAttribute)this._Assembly.GetCustomAttribute(typeof(AssemblyFileVersionAttribute));
                return attribute.Version;

            }
            catch
            {
                // Applies the same fallback when registry access throws.
                var attribute = (AssemblyFileVersionAttribute)this._Assembly.GetCustomAttribute(typeof(AssemblyFileVersionAttribute));
                return attribute.Version;
            }
        }

        private string GetCopyright()
        {
            var attribute = (AssemblyCopyrightAttribute)this._Assembly.GetCustomAttribute(typeof(AssemblyCopyrightAttribute));
            return attribute.Copyright;
        }
        #endregion

        /// <summary>
        /// Expects the window itself as the command parameter.
        /// </summary>
        private void CloseView(Object parameter)
        {
            (parameter as InfoWindow).Close();
        }
    }
}
