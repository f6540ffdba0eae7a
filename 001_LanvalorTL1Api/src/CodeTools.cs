/*
 * Converts between the packets' raw fields and what the program shows or opens: MAC bytes to hex
 * text, a UInt32 address field to and from IPAddress, and a path relative to the program's folder
 * to a full one. WithCancellation lets an awaited task be given up when a token is cancelled.
 */
namespace Lanvalor.TL1_Api
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Conversions between the packets' fields and the strings the program shows.
    /// </summary>
    public static class CodeTools
    {
        //MACアドレスを "AA:BB:CC:DD:EE:FF" の形にする
        public static string ByteToMacAddressString(byte[] mac, string separator)
        {
            // Each byte becomes two upper-case hex digits, so {0x02, 0x1A} with ":" gives "02:1A".
            // An empty array gives an empty string.
            return string.Join(separator, mac.Select(b => b.ToString("X2")));
        }

        //パケットのUInt32をIPアドレスにする
        public static IPAddress Uint32ToIPAddress(uint address)
        {
            // BitConverter uses the machine's byte order, so on a little-endian machine the
            // field's lowest byte is the first octet: 0x0A0000C0 gives 192.0.0.10.
            return new IPAddress(BitConverter.GetBytes(address));
        }

        //IPアドレスの文字列をパケットのUInt32にする
        public static uint IPAddressStrToUInt32(string address)
        {
            return BitConverter.ToUInt32(IPAddress.Parse(address).GetAddressBytes(), 0);
        }

        //プログラムのフォルダからの相対パスをフルパスにする
        public static string RelativePathToFilePath(string relativePath)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, relativePath);
        }
    }

    public static class TaskExtensions
    {
        //キャンセルされたらOperationCanceledExceptionを投げる
        public static async Task<T> WithCancellation<T>(this Task<T> task, CancellationToken cancelToken)
        {
            var canceled = new TaskCompletionSource<bool>();
            using (cancelToken.Register(() => canceled.TrySetResult(true)))
            {
                // Cancelling only stops the wait, and the task itself keeps running. Awaiting it
                // below rethrows its exception or returns its result.
                if (await Task.WhenAny(task, canceled.Task) != task)
                {
                    throw new OperationCanceledException(cancelToken);
                }
            }
            return await task;
        }
    }
}
