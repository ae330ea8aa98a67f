/*
 * Allows only one running copy per machine. A machine-wide named mutex is tried without waiting,
 * and only the process that gets it shows the main window with its view model. Other copies, or
 * errors on the mutex, show a message instead, and the app shuts down afterwards.
 */
using System;
using System.Threading;
using System.Windows;
using BellaLin.Views;
using BellaLin.ViewModels;
using BellaLin.ViewModels.Util;

namespace BellaLin
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// アプリケーションの起動処理を行う
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            try
            {
                using (var mutex = new Mutex(
                    false,
                    'G' + "l" + "o" + "b" + "a" + "l" + @"\" + "B" + "rBarcodeAppSetting"))
                {
                    // A zero timeout returns at once; false means another process holds the mutex.
                    if (mutex.WaitOne(0, false))
                    {
                        
                        var window = new MainWindow() {DataContext = new MainViewModel()};
                        window.ShowDialog();
                        // ShowDialog blocks until the window closes, so the mutex stays held for
                        // the whole session.
                        mutex.ReleaseMutex();
                    }
                    else
                    {
                        MessageBoxUtil.AlreadyRunning();
                    }
                }
            }
            catch (ApplicationException)
            {
                // ReleaseMutex throws ApplicationException when the calling thread does not own
                // the mutex.
                MessageBoxUtil.AlreadyRunning_User1();
            }
            catch (UnauthorizedAccessException)
            {
                // The constructor throws this when the existing named mutex denies this user
                // access.
                MessageBoxUtil.AlreadyRunning_User2();
            }
            catch
            {
            }
            
            Shutdown();
        }
    }
}
