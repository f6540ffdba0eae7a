/*
 * Application-scoped settings that name the firmware images shipped beside the program and give
 * the station image's revision. Because they are application-scoped they have no setters, and
 * Default is one synchronized instance.
 */
namespace Lanvalor.TL1_Win.Properties
{
    /// <summary>
    /// The firmware images shipped in Files/ beside the exe, and the station image's revision.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [global::System.Configuration.ApplicationScopedSetting]
        [global::System.Configuration.DefaultSettingValue("2")]
        public uint StationRevision
        {
            // The default of 2 matches the revision in the default StationFarmFile name, TL1S_2_…,
            // so the two should change together.
            get { return (uint)this[nameof(StationRevision)]; }
        }

        [global::System.Configuration.ApplicationScopedSetting]
        [global::System.Configuration.DefaultSettingValue("TL1S_2_B83AFFF4.bin")]
        public string StationFarmFile
        {
            get { return (string)this[nameof(StationFarmFile)]; }
        }

        [global::System.Configuration.ApplicationScopedSetting]
        [global::System.Configuration.DefaultSettingValue("TL1L_2_B83AFFF4.dfu")]
        public string LampFarmFile
        {
            get { return (string)this[nameof(LampFarmFile)]; }
        }
    }
}
