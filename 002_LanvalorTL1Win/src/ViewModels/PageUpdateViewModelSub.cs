/*
 * Shared helpers for the update pages: locating the bundled firmware file, letting the user pick
 * one, and checking a file's CRC32. Failures come back as an empty path or false, with a message
 * in the out parameter, instead of as exceptions.
 */
using System;
using System.Net.Sockets;
using Lanvalor.TL1_Api;

namespace Lanvalor.TL1_Win.ViewModels
{
    class PageUpdateViewModelSub : ViewModelBase
    {

        public PageUpdateViewModelSub() : base()
        {        }

        #region User Method

        protected bool _CheckCrc32(string file, uint checkSeed, out String emsg)
        {
            var crc32 = new NullFX.Security.Crc32();
            emsg = string.Empty;
            var crc = crc32.ComputeChecksumFile(file, out emsg);
            // A computed CRC of 0 is treated as a failed computation: the checker's own message is
            // kept, or a generic one is used when it gave none. A nonzero CRC that differs from
            // the seed yields the checksum error.
            if (crc != 0)
            {
                if (crc == checkSeed) { return true; }
                emsg = Properties.Resources.ErrMsg_Update_FileChecksumError;
            }
            else if (emsg == string.Empty)
            {
                emsg = Properties.Resources.ErrMsg_Update_FileChecksumFailed;
            }
            return false;
        }

        protected string _getOroginalUpdateFile(FirmFileDifinitions.FileType type,out string emsg)
        {
            string filename = string.Empty;
            emsg = string.Empty;

            try
            {
                if (type == FirmFileDifinitions.FileType.StationUnit)
                {
                    filename = Properties.Settings.Default.StationFarmFile;
                }
                else if (type == FirmFileDifinitions.FileType.LampUnit)
                {
                    filename = Properties.Settings.Default.LampFarmFile;
                }
                else
                {
                    // Other unit types are logged and return an empty path with an empty message.
                    App.logger.Debug("_getOroginalUpdateFile param type error type =" + type.ToString());
                    return string.Empty;
                }

                // The settings name is prefixed with Files\ and turned into a full path by
                // CodeTools.RelativePathToFilePath.
                filename = CodeTools.RelativePathToFilePath("Files\\" + filename);

                if (System.IO.File.Exists(filename)) {
                    return filename;
                }
                emsg = Properties.Resources.ErrMsg_Update_FileNotFound;
                App.logger.Debug(emsg);
            }
            catch(Exception e)
            {
                // The exception text is appended in parentheses to the resource message.
                emsg = Properties.Resources.ErrMsg_Update_FileGetError + "(" + e.Message + ")";
                App.logger.Debug(emsg);
            }
            return string.Empty;
        }

        protected string _selectUpgradeFile(FirmFileDifinitions.FileType type)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();

            ofd.Filter = FirmFileDifinitions.OpenDialogFilter(type);

            ofd.RestoreDirectory = true;
            ofd.CheckFileExists = true;

            // Cancelling the dialog returns an empty string and no message, unlike the
            // bundled-file lookup.
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return ofd.FileName;
            }
            return "";
        }
        #endregion
    }
}
