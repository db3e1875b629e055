/*
 * Detects a file's text encoding by feeding the whole stream to Ude's CharsetDetector. When no
 * charset is found, it returns Encoding.Default with confidence 0; otherwise it returns the named
 * encoding and the detector's confidence.
 */
using System.Text;
using System;
using Ude;

internal static class EncodingDetector
{
    internal static Encoding DetectEncoding(string path, out float confidence)
    {
        confidence = 0;
        using (var fs = System.IO.File.OpenRead(path))
        {
            var c = new CharsetDetector();
            c.Feed(fs);
            c.DataEnd();
            Encoding encoding = Encoding.Default;

            try {
                if (c.Charset != null)  // to avoid the dreaded "Object reference not set to an instance of an object."
                {
                    encoding = System.Text.Encoding.GetEncoding(c.Charset);
                    confidence = c.Confidence; 
                }
            } catch (Exception x) { 
                // An error from GetEncoding, such as an unrecognised charset name, is rethrown
                // with the original kept as the inner exception.
                throw new Exception(string.Format(string.Format("Charset handling : {0}", x.Message), Array.Empty<object>()), x); 
            }
            return encoding;
        }
    }
}
