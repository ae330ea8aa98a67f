/*
 * Saves and loads objects as XML files with XmlSerializer, reporting I/O failures in a message
 * box. XmlSerialize returns whether the write succeeded; XmlDeserialize returns default(T) when
 * the file is absent and retries the read after reporting an I/O error. The lock and flag shared
 * by reads keep one read-failure message on screen at a time.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Windows;

namespace BellaLin.Models.Util
{
    public class XmlUtil
    {
        private static readonly object msgLock = new object();
        private static bool isPopUp = false;

        public enum SerializeMode
        {
            Create,　//新規作成
            Append　//追記
        }

        public static bool XmlSerialize<T>(T obj, string filePath, SerializeMode serializeMode = SerializeMode.Create)
        {
            var success = true;

            var xs = new XmlSerializer(typeof(T));

            FileMode mode;
            switch (serializeMode)
            {
                case SerializeMode.Create:
                    // Create truncates an existing file; Append writes a further document after
                    // its current content.
                    mode = FileMode.Create;
                    break;
                case SerializeMode.Append:
                    mode = FileMode.Append;
                    break;
                default:
                    mode = FileMode.Create;
                    break;
            }

            try
            {
                using (var fs = new FileStream(filePath, mode, FileAccess.Write))
                {
                    xs.Serialize(fs, obj);
                }
            }
            catch (System.UnauthorizedAccessException)
            {
                // Access denied fails without a message; serializer errors such as
                // InvalidOperationException are not caught and reach the caller.
                success = false;
            }
            catch (IOException ex)
            {
                // An IOException, such as a missing folder or a locked file, shows its message and
                // fails the save.
                MessageBox.Show(ex.Message);

                success = false;
            }

            return success;
        }

        public static T XmlDeserialize<T>(string filePath)
        {
            var o = default(T);
            if (File.Exists(filePath))
            {
                try
                {
                    var xs = new XmlSerializer(typeof(T));
                    using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        o = (T) xs.Deserialize(fs);
                    }
                }
                catch (IOException ex)
                {
                    lock (msgLock)
                    {
                        // A call reaching here while the flag is set, such as one re-entering on
                        // the same thread while the box is open, skips the message and returns
                        // default(T).
                        if (!isPopUp)
                        {
                            isPopUp = true;
                            MessageBox.Show(ex.Message);
                            isPopUp = false;
                            return XmlDeserialize<T>(filePath);
                        }
                    }
                }
            }

            return o;
        }
    }
}
