/*
 * Describes device connections and the action lists a PDU engine runs, and keeps a per-instance
 * XML record of printer installs. InstallData works out the record's path once, in its
 * constructor, from the installer config. CreateData reads any existing record through Deserialize
 * and moves the previous LastInstall into the Install history. It then fills a new LastInstall
 * from the connection type and printer details, logs the whole record, makes sure the directory
 * exists and writes the file back. Exists, Delete and InstallDataArguments all use that same path,
 * and Deserialize lets its exceptions reach the caller.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using IXVEVO.CommonTools.CSI;
using IXVEVO.CommonTypes.CSI;
#endregion

    namespace IXVEVO.InstallConfig.CSI
    {
        /// <summary>
        /// Property bag for one way to connect a device: display names, the assembly and class to
        /// load, version and date code, connection type, and whether it is the default choice.
        /// </summary>
        public class ConnectionItem
        {
            private string m_strName;
            private string m_strNameLoc;
            private string m_strAssemblyName;
            private string m_strClassName;
            private string m_strVersion;
            private string m_strDateCode;
            private DeviceConnectionType m_connectionType;
            private bool m_isDefaultConnection;

            /// <summary>Gets or sets Name</summary>
            public string Name
            {
                get { return m_strName; }
                set { m_strName = value; }
            }

            /// <summary>Gets or sets NameLoc</summary>
            public string NameLoc
            {
                get { return m_strNameLoc; }
                set { m_strNameLoc = value; }
            }

            /// <summary>Gets or sets assembly</summary>
            public string AssemblyName
            {
                get { return m_strAssemblyName; }
                set { m_strAssemblyName = value; }
            }

            /// <summary>Gets or sets class name</summary>
            public string ClassName
            {
                get { return m_strClassName; }
                set { m_strClassName = value; }
            }

            /// <summary>Gets or sets version</summary>
            public string Version
            {
                get { return m_strVersion; }
                set { m_strVersion = value; }
            }

            /// <summary>Gets or sets date code</summary>
            public string DateCode
            {
                get { return m_strDateCode; }
                set { m_strDateCode = value; }
            }

            /// <summary>Gets or sets connection type</summary>
            public DeviceConnectionType ConnectionType
            {
                get { return m_connectionType; }
                set { m_connectionType = value; }
            }

            /// <summary>Gets or sets False/True </summary>
            public bool IsDefaultConnection
            {
                get { return m_isDefaultConnection; }
                set { m_isDefaultConnection = value; }
            }
        }

        /// <summary>
        /// Holds whether a behavior runs by default and the actions it runs. The list stays null
        /// until a caller assigns one.
        /// </summary>
        public class ExecutablePDUElements
        {
            private bool m_isBehaviorExecutedByDefault;
            /// <summary>Gets or sets behavior is executed by default yes/no</summary>
            public bool IsExecutedByDefault
            {
              get { return m_isBehaviorExecutedByDefault; }
              set { m_isBehaviorExecutedByDefault = value; }
            }

            List<PDUEngineActionItem> m_lstExecuteActions;
            /// <summary> array containing actions to execute </summary>
            public List<PDUEngineActionItem> ExecuteActions
            {
                get { return m_lstExecuteActions; }
                set { m_lstExecuteActions = value; }
            }
        }

        /// <summary>
        /// Action lists for each install phase (prepare, install, finish, post-install, uninstall),
        /// plus the driver model and INF file names used by them. Nothing here creates the lists,
        /// so each one stays null unless it is set.
        /// </summary>
        public class InstallablePDUElements
        {
            List<PDUEngineActionItem> m_lstPrepareToInstallActions;
            public List<PDUEngineActionItem> PrepareToInstallActions
            {
                get { return m_lstPrepareToInstallActions; }
                set { m_lstPrepareToInstallActions = value; }
            }

            List<PDUEngineActionItem> m_lstInstallActions;
            public List<PDUEngineActionItem> InstallActions
            {
                get { return m_lstInstallActions; }
                set { m_lstInstallActions = value; }
            }

            List<PDUEngineActionItem> m_lstFinishActions;
            public List<PDUEngineActionItem> FinishActions
            {
                get { return m_lstFinishActions; }
                set { m_lstFinishActions = value; }
            }

            List<PDUEngineActionItem> m_lstPostInstallActions;
            public List<PDUEngineActionItem> PostInstallActions
            {
                get { return m_lstPostInstallActions; }
                set { m_lstPostInstallActions = value; }
            }
            List<PDUEngineActionItem> m_lstUninstallActions;
            public List<PDUEngineActionItem> UninstallActions
            {
                get { return m_lstUninstallActions; }
                set { m_lstUninstallActions = value; }
            }

            string m_strPrintDriverModelName;
            public string PrintDriverModelName
            {
                get { return m_strPrintDriverModelName; }
                set { m_strPrintDriverModelName = value; }
            }

            string m_strScanDriverModelName;
            public string ScanDriverModelName
            {
                get { return m_strScanDriverModelName; }
                set { m_strScanDriverModelName = value; }
            }

            string m_strInstallDriverInfFileName;
            public string InstallDriverInfFileName
            {
                get { return m_strInstallDriverInfFileName; }
                set { m_strInstallDriverInfFileName = value; }
            }
            List<string> m_lstPreloadDriverInfFileNames;
            public List<string> PreloadDriverInfFileNames
            {
                get { return m_lstPreloadDriverInfFileNames; }
                set { m_lstPreloadDriverInfFileNames = value; }
            }
            List<string> m_lstUninstallDriverInfFileNames;
            public List<string> UninstallDriverInfFileNames
            {
                get { return m_lstUninstallDriverInfFileNames; }
                set { m_lstUninstallDriverInfFileNames = value; }
            }

        }

        public class InstallData : IInstallData
        {
            /// <summary>
            /// Written in place of a missing value, so each field of the record still holds text
            /// that can be read when it is logged or reopened.
            /// </summary>
            private const string Uninitialized = "uninitialized";
            private readonly ILogger m_logger;
            private readonly IInstallerConfig m_installerConfig;
            private readonly String m_installDataFileName;
            /// <summary>
            /// Builds the record path by putting the product instance ID just before the file
            /// extension. For example, the prefix "C:\Data", the file name "InstallData.xml" and
            /// InstanceID "7" give "C:\Data\InstallData7.xml". The configured name needs an
            /// extension, because string.Replace throws on an empty search string, and Replace
            /// changes every occurrence of the extension text. The config is read only here, so
            /// later changes to it do not move the path.
            /// </summary>
            public InstallData(ILogger logger, IInstallerConfig installerConfig)
            {
                m_logger = logger;
                m_installerConfig = installerConfig;

                string installDataPathPrefix = m_installerConfig.InstallationInfo.InstallDataPathPrefix;
                string installDataFileName = m_installerConfig.InstallationInfo.InstallDataFileName;
                string installDataFileNameExt = Path.GetExtension(installDataFileName);
                m_installDataFileName = Path.Combine(installDataPathPrefix, installDataFileName.Replace(installDataFileNameExt, m_installerConfig.ProductInfo.InstanceID + installDataFileNameExt));

            }

            public String InstallDataFileName
            {
                get { return m_installDataFileName; }
            }

            /// <summary>
            /// Starts with a space so it can be added directly to an existing argument string. The
            /// path is quoted so that spaces in it survive command-line parsing.
            /// </summary>
            public String InstallDataArguments
            {
                get 
                {
                    return " -installData \"" + InstallDataFileName + "\"";
                }
            }

            public Boolean Exists()
            {
                return File.Exists(InstallDataFileName);
            }

            /// <summary>
            /// Does nothing when the file is missing. A failed delete is logged, not thrown, so
            /// callers carry on either way.
            /// </summary>
            public void Delete()
            {
                if (Exists())
                {
                    try
                    {
                        File.Delete(InstallDataFileName);
                    }
                    catch (Exception e)
                    {
                        m_logger.LogError("Unable to delete InstallData file " + InstallDataFileName, LogCat.InstallerAction);
                        m_logger.LogError(e, LogCat.InstallerAction);
                    }
                }
            }

            /// <summary>
            /// Only logs the three values. Nothing is written to the record file.
            /// </summary>
            public void Store(string printDriverModelName, string printPortName, string printerFriendlyName)
            {
                m_logger.LogInfo("PrinDriverModelName " + printDriverModelName + ", " + "PrintPortName " + printPortName + ", " + "PrinterFriendlyName " + printerFriendlyName, LogCat.InstallerAction);
            }

            /// <summary>
            /// Writes a record that merges history: the previous current install becomes a history
            /// entry and a new current install is built from the arguments. Any failure to read,
            /// create the directory or write is logged and the method returns normally.
            /// </summary>
            public void CreateData(DeviceConnectionType dct, Installer_NetworkPrinter inp, string printerUSBPortName, string printerFriendlyName)
            {
                InstallDataXML idx = new InstallDataXML();

                if (Exists())
                {
                    m_logger.LogInfo("InstallData file already exists and will be overwritten.", LogCat.InstallerAction);
                    try
                    {
                        // For example, a file with two Install entries and a LastInstall ends up
                        // with three Install entries, the third being the old LastInstall.
                        idx = Deserialize(m_installDataFileName);
                        List<InstallDataNode> installs = idx.Install == null
                            ? new List<InstallDataNode>()
                            : idx.Install.ToList();
                        installs.Add(idx.LastInstall);
                        idx.Install = installs.ToArray();
                    }
                    catch (Exception e)
                    {
                        // If the old file cannot be parsed, its history is dropped and a fresh
                        // record is started, so the new install is still saved.
                        idx = new InstallDataXML();
                        m_logger.LogWarning("Unable to deserialize previous InstallData file.", LogCat.InstallerAction);
                        m_logger.LogWarning(e, LogCat.InstallerAction);
                    }
                }

                // LastInstall is always replaced, even when the old one was just moved into the
                // history above.
                idx.LastInstall = new InstallDataNode();
                // Local time in a fixed year.month.day 24-hour pattern, independent of culture
                // settings.
                idx.LastInstall.TimeStamp = DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");
                // The enum member name is stored, so USB becomes "USB". PrettyPrintInstallDataNode
                // matches it against "Usb" without regard to case.
                idx.LastInstall.ConnectionType = dct.ToString();
                idx.LastInstall.PrinterFriendlyName = printerFriendlyName ?? Uninitialized;

                // get the Usb or Tcpip info
                if (dct == DeviceConnectionType.USB)
                {
                    // A USB install records only the port. The IP, host and MAC fields are left
                    // unset.
                    idx.LastInstall.USBPrinterPort = printerUSBPortName ?? Uninitialized;
                }
                else 
                {
                    // Every non-USB type takes this branch. Network fields are filled only when a
                    // printer object is passed in, and otherwise stay unset.
                    if (inp != null)
                    {
                       idx.LastInstall.IPAddress = GetInpIpAddress(inp);
                       idx.LastInstall.HostName = inp.HostName ?? Uninitialized;
                       // MAC Address
                       idx.LastInstall.MACAddress = inp.HardwareAddress ?? Uninitialized;
                    }
                }

                // Logged before writing, so the log shows the record even if the write below
                // fails.
                LogInstallDataXML(idx);

                // If the directory cannot be created, the method returns without attempting the
                // write, because it would fail anyway.
                String directoryName = Path.GetDirectoryName(InstallDataFileName);
                if (!Directory.Exists(directoryName))
                {
                    try
                    {
                        Directory.CreateDirectory(directoryName);
                    }
                    catch (Exception e)
                    {
                        m_logger.LogError("Unable to create directory " + directoryName, LogCat.InstallerAction);
                        m_logger.LogError(e, LogCat.InstallerAction);
                        return;
                    }
                }
                
                try
                {
                    // File.CreateText replaces any existing file, which holds the history rebuilt
                    // above.
                    using (StreamWriter textWriter = File.CreateText(InstallDataFileName))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof (InstallDataXML));
                        serializer.Serialize(textWriter, idx);
                        textWriter.Close();
                    }
                }
                catch (IOException e)
                {
                    m_logger.LogError("Unable to write InstallData.", LogCat.InstallerAction);
                    m_logger.LogError(e, LogCat.InstallerAction);
                }
                catch (Exception e)
                {
                    m_logger.LogError("Unable to write InstallData. Unexpected exception.", LogCat.InstallerAction);
                    m_logger.LogError(e, LogCat.InstallerAction);
                }
                // Logged whether or not the write succeeded.
                m_logger.LogInfo("InstallData file name " + InstallDataFileName, LogCat.InstallerAction);
            }

            /// <summary>
            /// Chooses the address to record. The IPv4 address wins unless it is empty or is the
            /// literal marker "IPv6". In that case the IPv6 address string is used, and if that is
            /// empty too, the placeholder. For example, an IPv4Address of "IPv6" with IPv6Addresses
            /// "fe80::1" gives "fe80::1".
            /// </summary>
            private String GetInpIpAddress(Installer_NetworkPrinter inp)
            {
                if (inp.IsNull())
                {
                    throw new NullReferenceException("inp parameter cannot be null");
                }
                string ipAddress = null;

                if (String.IsNullOrEmpty(inp.IPv4Address) || inp.IPv4Address.Equals("IPv6"))
                {
                    if (String.IsNullOrEmpty(inp.IPv6Addresses))
                    {
                        ipAddress = Uninitialized;
                    }
                    else
                    {
                        ipAddress = inp.IPv6Addresses;
                    }
                }
                else
                {
                    ipAddress = inp.IPv4Address;
                }
                return ipAddress;
            }

            /// <summary>
            /// Reads the whole file into memory, parses it into a DOM, then maps the root element
            /// onto InstallDataXML through XmlNodeReader. Read, parse or mapping errors are passed
            /// on to the caller, and CreateData catches them.
            /// </summary>
            public InstallDataXML Deserialize(string fileName)
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, the parser does not fetch external entities or DTDs referenced
                // by the file.
                doc.XmlResolver = null;

                using (StreamReader reader = new StreamReader(fileName))
                {
                    try
                    {
                        doc.LoadXml(reader.ReadToEnd());
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        reader.Close();
                    }
                }

                XmlNodeReader rdr = new XmlNodeReader(doc.DocumentElement);
                XmlSerializer serializer = new XmlSerializer(typeof(InstallDataXML));

                InstallDataXML insXML;
                try
                {
                    insXML = (InstallDataXML)serializer.Deserialize(rdr);
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    rdr.Close();
                }

                return insXML;
            }

            /// <summary>
            /// Logs the history entries in stored order, then the current install, and skips either
            /// section when it is null.
            /// </summary>
            private void LogInstallDataXML(InstallDataXML idx)
            {
                if (idx.Install != null)
                {
                    m_logger.LogInfo("Previous installs:", LogCat.InstallerAction);
                    foreach (InstallDataNode idn in idx.Install)
                    {
                        m_logger.LogInfo(PrettyPrintInstallDataNode(idn), LogCat.InstallerAction);
                    }
                }

                if (idx.LastInstall != null)
                {
                    m_logger.LogInfo("Current install:", LogCat.InstallerAction);
                    m_logger.LogInfo(PrettyPrintInstallDataNode(idx.LastInstall), LogCat.InstallerAction);
                }
            }

            /// <summary>
            /// Formats one entry for the log. A null connection type is shown as "Indeterminate". A
            /// type equal to "Usb" in any letter case shows the USB port; any other type,
            /// "Indeterminate" included, shows the IP, MAC and host fields, which may print as
            /// blank when unset.
            /// </summary>
            private string PrettyPrintInstallDataNode(InstallDataNode idn)
            {
                string connType = "Indeterminate";
                if (idn.ConnectionType != null)
                {
                    connType = idn.ConnectionType;
                }

                string output = string.Format("TimeStamp {0}, ConnectionType {1}, PrinterFriendlyName {2}, {3}", 
                    idn.TimeStamp,
                    connType, 
                    idn.PrinterFriendlyName,
                    connType.Equals("Usb", StringComparison.InvariantCultureIgnoreCase)
                        ? string.Format("USBPrinterPort {0}", idn.USBPrinterPort)
                        : string.Format("IPAddress {0}, MACAddress {1}, HostName {2}", idn.IPAddress,idn.MACAddress,idn.HostName));

                return output;
            }
        }
    }
