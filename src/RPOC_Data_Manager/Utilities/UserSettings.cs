/*
 * Persists per-user preferences, meaning recent files and connection settings, as XML in isolated
 * storage. Save first copies the current ApplicationState values into its public fields and then
 * serializes itself. Load deserializes, restores the recent-file order, and pushes the stored
 * values back into ApplicationState. When no file exists, Load returns fresh defaults and leaves
 * ApplicationState unchanged.
 */
using RPOC_Data_Manager.Utilities;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace RPOC_Data_Manager.Utilities
{
    public class UserSettings
    {
        public RecentFileList RecentDocuments { get; set; }

        /// <summary>
        /// These fields mirror ApplicationState connection settings purely for XML persistence.
        /// Save fills them and Load copies them back.
        /// </summary>
        public bool UserPortType = false;
        public string UserIPAddress;
        public string UserSerialPort;
        public string UserUnitAddress;
        public bool UserAutoDetectAddr = true;

        public UserSettings()
        {
            this.RecentDocuments = new RecentFileList();
        }

        public void Save()
        {
            ApplicationState appStat = ApplicationState.GetInstance();
            UserPortType = appStat.PortType;
            UserIPAddress = appStat.RTUAddress;
            UserSerialPort = appStat.Serial_Port;
            UserUnitAddress = appStat.UnitAddress;
            UserAutoDetectAddr = appStat.AutoDetectAddr;

            // The store is scoped to the user and domain, and FileMode.Create replaces any earlier
            // settings file.
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForDomain())
            {
                using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream("UserSettings", FileMode.Create, storage))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(UserSettings));
                    serializer.Serialize(stream, this);
                }
            }
        }

        public static UserSettings Load()
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForDomain())
            {
                // An empty match means nothing has been saved yet, so control falls to the default
                // return below.
                if (storage.GetFileNames("UserSettings").Length != 0)
                {
                    using (IsolatedStorageFileStream str = new IsolatedStorageFileStream("UserSettings", FileMode.Open, storage))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(UserSettings));
                        // A saved order A,B,C is read back as C,B,A; the loop then moves B and
                        // then A to the front, giving A,B,C.
                        UserSettings o = (UserSettings)serializer.Deserialize(str);
                        // Each file was read through RecentFileList.Add, which puts it first, so
                        // the list is turned back to the order saved.
                        for (int i = 1; i < o.RecentDocuments.Count; i++)
                            o.RecentDocuments.Move(i, 0);
                        // KeyTips are rewritten as index strings to match the restored order.
                        o.RecentDocuments.ResetKeyTips();
                        //set the above values into the appstate object
                        ApplicationState appStat = ApplicationState.GetInstance();
                        appStat.PortType = o.UserPortType;
                        // An element missing from the file leaves the string null, so
                        // ApplicationState keeps its current value. Missing bools keep their field
                        // initializers instead.
                        if (o.UserIPAddress != null) // In case old formatted user settings
                            appStat.RTUAddress = o.UserIPAddress;
                        if (o.UserSerialPort != null) // In case old formatted user settings
                            appStat.Serial_Port = o.UserSerialPort;
                        if (o.UserUnitAddress != null) // In case old formatted user settings
                            appStat.UnitAddress = o.UserUnitAddress;
                        appStat.AutoDetectAddr = o.UserAutoDetectAddr;

                        return o;
                    }
                }
                return new UserSettings();
            }
        }
    }
}
