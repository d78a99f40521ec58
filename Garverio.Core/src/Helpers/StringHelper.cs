/*
 * Converts text to UTF-8 bytes, or to a MemoryStream over those bytes positioned at the start.
 */
using System.IO;
using System.Text;

namespace Garverio.Core.Helpers
{
    public static class StringHelper
    {
        public static Stream GenerateStreamFromString(string text) => new MemoryStream(StringToUTF8ByteArray(text));

        public static byte[] StringToUTF8ByteArray(string text) => Encoding.UTF8.GetBytes(text);
    }
}
