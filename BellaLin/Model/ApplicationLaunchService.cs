/*
 * Starts an external program or ends the current process through static methods that return a bool
 * instead of throwing. The private constructor keeps the class from being instantiated.
 */
namespace BellaLin.Model
{
    internal class ApplicationLaunchService
    {
        private ApplicationLaunchService()
        {

        }

        /// <summary>
        /// アプリケーションを起動する
        /// </summary>
        /// <param name="applicationPath">アプリケーションパス</param>
        /// <param name="arguments">引数</param>
        public static bool LaunchApplication(string applicationPath, string arguments)
        {
            try
            {
                // Disposing the Process frees only this handle, not the started program. Any
                // exception becomes false.
                using (var process = System.Diagnostics.Process.Start(applicationPath, arguments))
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 現在起動しているアプリケーションを停止する
        /// </summary>
        public static bool KillCurrentApplication()
        {
            try
            {
                using (var process = System.Diagnostics.Process.GetCurrentProcess())
                {
                    // Kill ends this very process, so the sleep and the return are not expected to
                    // run. False comes back only when Kill throws.
                    process.Kill();
                    System.Threading.Thread.Sleep(1000);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
