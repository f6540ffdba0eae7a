// Stand-in for NullFX.CRC's Crc32 (the package is not served here): the CRC-32 of a file,
// computed by System.IO.Hashing.
using System;
using System.IO;

namespace NullFX.Security
{
    public class Crc32
    {
        //読めなければ0を返し、emsgに理由を入れる
        public uint ComputeChecksumFile(string file, out string emsg)
        {
            emsg = string.Empty;
            try
            {
                var crc = new System.IO.Hashing.Crc32();
                using (var stream = File.OpenRead(file))
                {
                    crc.Append(stream);
                }
                return crc.GetCurrentHashAsUInt32();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                emsg = e.Message;
                return 0;
            }
        }
    }
}
