/*
 * Typed access to the program's settings through ApplicationSettingsBase. Each property reads or
 * writes the indexer under a key equal to its own name and casts the stored object to its type.
 * User-scoped values can be changed and saved through Default. The three application-scoped
 * addresses have getters only, so they come from their defaults or the application's
 * configuration.
 */
using System.Configuration;

namespace NetDevMonitor
{
    /// <summary>
    /// The user's settings of the program.
    /// </summary>
    internal sealed class settings : ApplicationSettingsBase
    {
        /// <summary>
        /// One shared instance created when the class is first used; Synchronized wraps it so the
        /// indexer can be used from more than one thread.
        /// </summary>
        private static settings defaultInstance = (settings)Synchronized(new settings());

        public static settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DeviceAddress
        {
            // The key must match the property name exactly, or the lookup fails; the same holds
            // for every property below.
            get { return (string)this["DeviceAddress"]; }
            set { this["DeviceAddress"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public int DeviceMruMax
        {
            // Unboxing cast: the stored value must really be an int, which the default "20"
            // becomes when it is parsed for this int property.
            get { return (int)this["DeviceMruMax"]; }
            set { this["DeviceMruMax"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DeviceName
        {
            get { return (string)this["DeviceName"]; }
            set { this["DeviceName"] = value; }
        }

        /// <summary>
        /// Defaults to False until code elsewhere sets it and saves.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Initialized
        {
            get { return (bool)this["Initialized"]; }
            set { this["Initialized"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Ndp_Credential_Name
        {
            get { return (string)this["Ndp_Credential_Name"]; }
            set { this["Ndp_Credential_Name"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string NdpName
        {
            get { return (string)this["NdpName"]; }
            set { this["NdpName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("30")]
        public int PollingFreqSeconds
        {
            get { return (int)this["PollingFreqSeconds"]; }
            set { this["PollingFreqSeconds"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShowAdvancedSettings
        {
            get { return (bool)this["ShowAdvancedSettings"]; }
            set { this["ShowAdvancedSettings"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int SnmpRetries
        {
            get { return (int)this["SnmpRetries"]; }
            set { this["SnmpRetries"] = value; }
        }

        /// <summary>
        /// The default "00:00:02" is parsed as a TimeSpan of two seconds.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("00:00:02")]
        public global::System.TimeSpan SnmpTimeout
        {
            get { return (global::System.TimeSpan)this["SnmpTimeout"]; }
            set { this["SnmpTimeout"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool StartInSystray
        {
            get { return (bool)this["StartInSystray"]; }
            set { this["StartInSystray"] = value; }
        }

        /// <summary>
        /// The class does not relate the two thresholds to each other; by default the warning value
        /// of 250 is half of the critical value of 500.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("500")]
        public int Threshold_Critical
        {
            get { return (int)this["Threshold_Critical"]; }
            set { this["Threshold_Critical"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("250")]
        public int Threshold_Warn
        {
            get { return (int)this["Threshold_Warn"]; }
            set { this["Threshold_Warn"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ThwackPasswordEnc
        {
            get { return (string)this["ThwackPasswordEnc"]; }
            set { this["ThwackPasswordEnc"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ThwackUsername
        {
            get { return (string)this["ThwackUsername"]; }
            set { this["ThwackUsername"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool TopMost
        {
            get { return (bool)this["TopMost"]; }
            set { this["TopMost"] = value; }
        }

        /// <summary>
        /// The default of 100 applies together with TransparencyOn defaulting to False.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public int Transparency
        {
            get { return (int)this["Transparency"]; }
            set { this["Transparency"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool TransparencyOn
        {
            get { return (bool)this["TransparencyOn"]; }
            set { this["TransparencyOn"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool WinStartup
        {
            get { return (bool)this["WinStartup"]; }
            set { this["WinStartup"] = value; }
        }

        /// <summary>
        /// The thwack feed of shared monitors (ThwackListControl).
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://thwack.com/productfeeds/contentlibrary.aspx?showfolder=udpollers")]
        public string ThwackFeedUrl
        {
            get { return (string)this["ThwackFeedUrl"]; }
        }

        /// <summary>
        /// Where ThwackListControl posts user name, password and file id to download a monitor.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("https://thwack.api.valtemex.com/api/downloadfromproduct.ashx")]
        public string ThwackDownloadUrl
        {
            get { return (string)this["ThwackDownloadUrl"]; }
        }

        /// <summary>
        /// Where frmExportToThwack posts user name, password and a monitor file to share it.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("https://thwack.api.valtemex.com/api/uploadfromproduct.ashx")]
        public string ThwackUploadUrl
        {
            get { return (string)this["ThwackUploadUrl"]; }
        }
    }
}
