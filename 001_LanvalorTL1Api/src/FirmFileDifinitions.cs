/*
 * Reads a firmware file's name into its unit kind, revision and expected CRC-32, and gives the
 * open-file dialog filter for each kind. FromFilePath looks only at the name and never reads the
 * file's contents.
 */
namespace Lanvalor.TL1_Api
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Firmware image kinds and their file names: TL1S_&lt;revision&gt;_&lt;crc32&gt;.bin for the
    /// station unit, TL1L_&lt;revision&gt;_&lt;crc32&gt;.dfu for the lamp unit.
    /// </summary>
    public static class FirmFileDifinitions
    {
        public enum FileType
        {
            StationUnit,
            LampUnit,
        }

        //ファイル選択ダイアログのフィルタ
        public static string OpenDialogFilter(FileType type)
        {
            if (type == FileType.StationUnit)
            {
                return "Station unit firmware (TL1S_*.bin)|TL1S_*.bin";
            }
            return "Lamp unit firmware (TL1L_*.dfu)|TL1L_*.dfu";
        }
    }

    /// <summary>
    /// Unit, revision and CRC-32 of a firmware image, read from its file name.
    /// </summary>
    public class FirmFileComposition
    {
        /// <summary>
        /// The pattern is matched against the file name alone, so folders do not matter. The CRC
        /// must be exactly eight hex digits, and the revision may be any run of decimal digits.
        /// </summary>
        private static readonly Regex FileNamePattern = new Regex(@"^TL1(?<unit>[SL])_(?<revision>\d+)_(?<crc>[0-9A-Fa-f]{8})\.(?<ext>bin|dfu)$");

        public FirmFileDifinitions.FileType unit;
        public uint revision;
        //ファイル全体のCRC32
        public uint seed;

        //ファイル名に合わなければnull
        public static FirmFileComposition FromFilePath(string filePath)
        {
            // A null path is treated as empty and fails to match.
            var match = FileNamePattern.Match(Path.GetFileName(filePath ?? ""));
            uint revision;
            // TryParse rejects revisions too large for a uint, such as 4294967296, which the
            // pattern alone would accept.
            if (!match.Success || !uint.TryParse(match.Groups["revision"].Value, out revision))
            {
                return null;
            }
            var isStation = match.Groups["unit"].Value == "S";
            // The extension must fit the unit: TL1S needs .bin and TL1L needs .dfu. So
            // TL1S_3_FFFFFFFF.dfu gives null.
            if (match.Groups["ext"].Value != (isStation ? "bin" : "dfu"))
            {
                return null;
            }
            return new FirmFileComposition
            {
                unit = isStation ? FirmFileDifinitions.FileType.StationUnit : FirmFileDifinitions.FileType.LampUnit,
                revision = revision,
                seed = uint.Parse(match.Groups["crc"].Value, NumberStyles.HexNumber),
            };
        }
    }
}
