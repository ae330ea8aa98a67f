using System;

namespace Norvirex.AppDevKit.UpdateCheck.Exceptions
{
    /// <summary>
    /// 通信環境に異常がある場合の例外
    /// </summary>
    public class NetworkUnavailableException : Exception
    {
        /// <summary>
        /// The original WebException is kept as the inner exception, so its status and response
        /// stay available.
        /// </summary>
        public NetworkUnavailableException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

}
