/*
 * Makes a deep copy by writing the object to an in-memory stream with DataContractSerializer and
 * reading it back, so the copy gets new instances of every member the serializer writes.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace BellaLin.Models.Util
{
    public static class CopyUtil
    {
        /// <summary>
        ///  参照渡しのオブジェクトを再度作るときに、Serializableを使って実装する。
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static T DeepCopy<T>(this T source) where T : class
        {
            T result;
            try
            {
                var serializer = new DataContractSerializer(typeof(T));
                using (var memStream = new MemoryStream())
                {
                    serializer.WriteObject(memStream, source);
                    // Rewinds the stream; ReadObject would otherwise start at the end of the
                    // written data.
                    memStream.Position = 0;
                    result = serializer.ReadObject(memStream) as T;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }
    }
}
