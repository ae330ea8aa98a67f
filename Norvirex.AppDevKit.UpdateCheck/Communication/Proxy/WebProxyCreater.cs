/*
 * Supplies the system-configured web proxy, authenticated as the current user, for update-check
 * calls given no explicit proxy.
 */
using System.Net;

namespace Norvirex.AppDevKit.UpdateCheck.Communication.Proxy
{
    /// <summary>
    /// IWebProxyの生成クラス
    /// </summary>
    public class WebProxyCreater
    {
        /// <summary>
        /// プロキシサーバを自動検索するIWebProxyを生成して返します。
        /// </summary>
        /// <returns>プロキシサーバを自動検索するIWebProxyを返します。</returns>
        public static IWebProxy CreateDefault()
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // Lets an authenticating proxy accept requests as the user of the current security
            // context.
            proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            return proxy;
        }
    }
}
