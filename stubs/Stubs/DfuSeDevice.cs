// Stand-in for ST's DfuSe library (native DLLs) and the lamp unit on USB, neither of which is
// here: Upgrade reads the image and reports erase, then upgrade progress per block.
using System;
using System.IO;

namespace Lanvalor.TL1_Win.Common
{
    public static class DfuSeDevice
    {
        private const int BlockSize = 1024;

        public enum DfuSeResult
        {
            Complete,
            NotFound,
            Failed,
        }

        public enum DfuSeOperation
        {
            DFU_OPERATION_ERASE,
            DFU_OPERATION_UPRADING,
            DFU_OPERATION_READ_UPLOAD,
        }

        public struct DfuConfigs
        {
            public uint revisionNumber;
            public string serialNumber;

            public string SerialNumberStr()
            {
                return serialNumber ?? string.Empty;
            }
        }

        //ライブラリはこのスタンドインそのもの
        public static bool ExistDlls()
        {
            return true;
        }

        /// <summary>
        /// This stub flashes no lamp unit and never returns NotFound; it only reads the file and
        /// reports erase and block progress.
        /// </summary>
        public static DfuSeResult Upgrade(string path, Func<int, int, int> callback)
        {
            byte[] image;
            if (!TryRead(path, out image))
            {
                return DfuSeResult.Failed;
            }
            callback((int)DfuSeOperation.DFU_OPERATION_ERASE, 0);
            callback((int)DfuSeOperation.DFU_OPERATION_ERASE, 100);
            ReportBlocks(image.Length, DfuSeOperation.DFU_OPERATION_UPRADING, callback);
            return DfuSeResult.Complete;
        }

        public static DfuSeResult GetConfigs(string path, out DfuConfigs configs, Func<int, int, int> callback)
        {
            configs = new DfuConfigs();
            byte[] image;
            if (!TryRead(path, out image))
            {
                return DfuSeResult.Failed;
            }
            ReportBlocks(image.Length, DfuSeOperation.DFU_OPERATION_READ_UPLOAD, callback);
            configs.serialNumber = "TL1L-STAND-IN";
            return DfuSeResult.Complete;
        }

        private static bool TryRead(string path, out byte[] image)
        {
            try
            {
                image = File.ReadAllBytes(path);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                image = null;
                return false;
            }
        }

        private static void ReportBlocks(int length, DfuSeOperation operation, Func<int, int, int> callback)
        {
            for (int done = 0; done < length; done += BlockSize)
            {
                callback((int)operation, (int)((long)Math.Min(done + BlockSize, length) * 100 / length));
            }
        }
    }
}
