using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using ValteMex.Logging;

namespace NetDevMonitor
{
    /// <summary>
    /// The program's current state: device, poller, credential, known pollers and recent devices, with their files
    /// in the user's application data folder.
    /// </summary>
    public class CurrentConfig
    {
        public const string MoreFreeToolsLink = "http://www.valtemex.com/downloads/";
        public const string MonitorMoreAppsLink = "http://www.valtemex.com/products/";
        public const string LogoLink = "http://www.valtemex.com/";

        private static readonly CurrentConfig _instance = new CurrentConfig();
        private static readonly Log _log = new Log("NetDevMonitor");
        private volatile IPAddress _ipAddress;

        private CurrentConfig()
        {
            NDPs = new Dictionary<string, CustomPoller>();
            DeviceMru = new List<string>();
        }

        public static CurrentConfig Instance
        {
            get { return _instance; }
        }

        public static Log Log
        {
            get { return _log; }
        }

        /// <summary>
        /// Folder of the program's own files.
        /// </summary>
        public static string DataFolder
        {
            get
            {
                string dir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                return Path.Combine(Path.Combine(dir, "ValteMex"), "NetDevMonitor");
            }
        }

        public CustomPoller NDP { get; set; }
        public Dictionary<string, CustomPoller> NDPs { get; set; }
        public SnmpCredential SnmpCredential { get; set; }
        public string DeviceName { get; set; }
        public List<string> DeviceMru { get; set; }

        /// <summary>
        /// Written by the polling thread once it has looked the device name up.
        /// </summary>
        public IPAddress IPAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }

        public string SavedNDPsFileNameAndLocation
        {
            get { return Path.Combine(DataFolder, "KnownMonitors.xml"); }
        }

        public string DeviceMruFileNameAndLocation
        {
            get { return Path.Combine(DataFolder, "DeviceMru.xml"); }
        }

        public string ThwackUsername
        {
            get { return settings.Default.ThwackUsername; }
            set { settings.Default.ThwackUsername = value ?? string.Empty; }
        }

        /// <summary>
        /// Kept in the settings protected for the current user, as the SNMP secrets are.
        /// </summary>
        public string ThwackPassword
        {
            get
            {
                try
                {
                    byte[] data = Convert.FromBase64String(settings.Default.ThwackPasswordEnc);
                    return Encoding.Unicode.GetString(ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser));
                }
                catch (Exception ex)
                {
                    Log.Debug("ThwackPassword: " + ex.Message);
                    return string.Empty;
                }
            }
            set
            {
                byte[] data = ProtectedData.Protect(Encoding.Unicode.GetBytes(value ?? string.Empty), null, DataProtectionScope.CurrentUser);
                settings.Default.ThwackPasswordEnc = Convert.ToBase64String(data);
            }
        }

        /// <summary>
        /// Puts the device first in the recent list, which keeps at most DeviceMruMax names.
        /// </summary>
        public void AddDeviceToMru(string device)
        {
            if (device == null || device.Trim().Length == 0)
            {
                return;
            }
            DeviceMru.Remove(device.Trim());
            DeviceMru.Insert(0, device.Trim());
            while (DeviceMru.Count > Math.Max(1, settings.Default.DeviceMruMax))
            {
                DeviceMru.RemoveAt(DeviceMru.Count - 1);
            }
        }

        public void LoadDeviceMru()
        {
            DeviceMru = ImportExport.LoadDeviceMru(DeviceMruFileNameAndLocation) ?? new List<string>();
        }

        public void SaveDeviceMru()
        {
            Directory.CreateDirectory(DataFolder);
            ImportExport.SaveDeviceMru(DeviceMru, DeviceMruFileNameAndLocation);
        }

        public void LoadKnownNDPs()
        {
            NDPs = ImportExport.LoadNDPs(SavedNDPsFileNameAndLocation) ?? new Dictionary<string, CustomPoller>();
        }

        public void SaveKnownNDPs()
        {
            Directory.CreateDirectory(DataFolder);
            ImportExport.SaveNDPs(NDPs, SavedNDPsFileNameAndLocation);
        }
    }

    /// <summary>
    /// The saved SNMP credentials, by name, in SnmpCredentials.xml beside the other files.
    /// </summary>
    public static class SnmpCredManager
    {
        private static readonly List<SnmpCredential> _credentials = new List<SnmpCredential>();

        public static string FileNameAndLocation
        {
            get { return Path.Combine(CurrentConfig.DataFolder, "SnmpCredentials.xml"); }
        }

        public static List<SnmpCredential> GetCredentials()
        {
            lock (_credentials)
            {
                return new List<SnmpCredential>(_credentials);
            }
        }

        public static SnmpCredential GetCredentialByName(string name)
        {
            lock (_credentials)
            {
                return _credentials.Find(c => c.CredentialName == name);
            }
        }

        /// <summary>
        /// Adds the credential, replacing one of the same name.
        /// </summary>
        public static void AddCredential(SnmpCredential cred)
        {
            if (cred == null)
            {
                return;
            }
            lock (_credentials)
            {
                _credentials.RemoveAll(c => c.CredentialName == cred.CredentialName);
                _credentials.Add(cred);
            }
        }

        public static void Serialize()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("SnmpCredentials");
                doc.AppendChild(root);
                foreach (SnmpCredential cred in GetCredentials())
                {
                    XmlElement elem = doc.CreateElement("SnmpCredential");
                    cred.Serialize(elem);
                    root.AppendChild(elem);
                }
                Directory.CreateDirectory(CurrentConfig.DataFolder);
                doc.Save(FileNameAndLocation);
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("SnmpCredManager.Serialize: " + ex.Message);
            }
        }

        /// <summary>
        /// Replaces the list with the saved credentials; a missing file gives an empty list.
        /// </summary>
        public static void Deserialize()
        {
            lock (_credentials)
            {
                _credentials.Clear();
            }
            try
            {
                if (!File.Exists(FileNameAndLocation))
                {
                    return;
                }
                XmlDocument doc = new XmlDocument();
                doc.Load(FileNameAndLocation);
                foreach (XmlNode node in doc.SelectNodes("/SnmpCredentials/SnmpCredential"))
                {
                    AddCredential(new SnmpCredential((XmlElement)node));
                }
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("SnmpCredManager.Deserialize: " + ex.Message);
            }
        }
    }
}
