/*
 * Describes one engine action as read from XML: an action type, a connection, skip flags, and
 * parameter groups for the different kinds of action, such as copying and deleting files,
 * shortcuts, MSIExec, process start and service commands. Every member only stores what it is
 * given; nothing here checks values or ties ActionType to the group that should be filled.
 * Attributes absent from the XML leave fields at their defaults: null strings, false flags and
 * zero integers.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using IXVEVO.CommonTypes.CSI;
using IXVEVO.CommonTools.CSI;

namespace IXVEVO.InstallConfig.CSI
{
    /// <summary>
    /// Declares no constructor, so the implicit public parameterless one is what XmlSerializer uses
    /// to create instances.
    /// </summary>
    public class PDUEngineActionItem
    {
        /// <summary>
        /// Without an ActionType attribute this stays at default(PDUEngineActionType).
        /// </summary>
        private PDUEngineActionType m_actionType;
        private DeviceConnectionType m_connection;
        /// <summary>
        /// Both skip flags start false and become true only when the XML sets them.
        /// </summary>
        private bool m_skipOnReconnect;
        private bool m_skipOnHWFirst;
        private string m_copyFilesSourceFile;
        private string m_copyFilesToFile;
        private string m_copyFilesSourceDir;
        private string m_copyFilesToDir;
        private string m_copyFilesInclude;
        private string m_deleteFilesDir;
        private string m_deleteFilesFile;
        private string m_arpKey;
        private string m_arpDisplayName;
        private string m_arpPublisher;
        private string m_diFxCommand;
        private string m_printUICommand;
        private string m_printUIPrinterPortName;
        private string m_netScanCommand;
        private string m_netScanPlugIn;
        private string m_netPrintCommand;
        private string m_netPrintPlugIn;
        private string m_msiExecCommand;
        /// <summary>
        /// The four MSIExec flags are independent of one another; any combination may be set.
        /// </summary>
        private bool m_msiExecAppendLangParam;
        private bool m_msiExecAppendPortParam;
        private bool m_msiExecAppendTransformParam;
        private bool m_msiExecShowRebootonError;
        /// <summary>
        /// Stays 0 when the config gives no value.
        /// </summary>
        private int m_msiExecTestReturnErrorCodeValue;
        private string m_shortcutLocName;
        private string m_shortcutName;
        private ShortcutDestinationType m_shortcutDestination;
        private string m_shortcutExecutable;
        private string m_shortcutExecutableParams;
        private string m_shortcutLocHoverDescription;
        private string m_shortcutHoverDescription;
        private string m_processStartCommand;
        private string m_processStartArguments;
        private bool m_processWaitForReturn;
        private bool m_processCheckReturn;
        private int m_processExpectedReturn;
        private bool m_processStartPassInstallData;
        /// <summary>
        /// Not created by this class; it stays null until assigned or filled by the serializer.
        /// </summary>
        private List<DevQueryCommandLineItem> m_processStartDevQueryArgs;
        private string m_processStartDevQueryFailArgs;
        private string m_shellExecuteCommand;
        private string m_customCommand;
        private string m_testCommand;
        private string m_installToolbarCheckCommand;
        private string m_installToolbarCheckArguments;
        private string m_serviceCmd;
        private string m_serviceName;
        private string m_devQueryCommand;
        /// <summary>
        /// Starts false like the other flags.
        /// </summary>
        private bool m_visibleOnReconfig;

        /* Action Type Functions */
        [XmlAttribute]
        public PDUEngineActionType ActionType
        {
            get { return m_actionType; }
            set { m_actionType = value; }
        }

        /// <summary>
        /// Attribute text must name a DeviceConnectionType member as the serializer maps it; an
        /// unknown name makes deserialization fail instead of falling back to a default.
        /// </summary>
        [XmlAttribute]
        public DeviceConnectionType Connection
        {
            get { return m_connection; }
            set { m_connection = value; }
        }

        /// <summary>
        /// Boolean attributes accept the XML forms true, false, 1 and 0; any other text fails to
        /// parse.
        /// </summary>
        [XmlAttribute]
        public bool SkipOnReconnect
        {
            get { return m_skipOnReconnect; }
            set { m_skipOnReconnect = value; }
        }

        [XmlAttribute]
        public bool SkipOnHWFirst
        {
            get { return m_skipOnHWFirst; }
            set { m_skipOnHWFirst = value; }
        }

        /// <summary>
        /// Paired with CopyFilesToFile; both are stored as given, with no path checks or expansion
        /// here.
        /// </summary>
        [XmlAttribute]
        public string CopyFilesSourceFile
        {
            get { return m_copyFilesSourceFile; }
            set { m_copyFilesSourceFile = value;}
        }

        [XmlAttribute]
        public string CopyFilesToFile
        {
            get { return m_copyFilesToFile; }
            set { m_copyFilesToFile = value; }
        }

        /// <summary>
        /// Paired with CopyFilesToDir and CopyFilesInclude; this class does not parse or join them.
        /// </summary>
        [XmlAttribute]
        public string CopyFilesSourceDir
        {
            get { return m_copyFilesSourceDir; }
            set { m_copyFilesSourceDir = value; }
        }

        [XmlAttribute]
        public string CopyFilesToDir
        {
            get { return m_copyFilesToDir; }
            set { m_copyFilesToDir = value; }
        }

        [XmlAttribute]
        public string CopyFilesInclude
        {
            get { return m_copyFilesInclude; }
            set { m_copyFilesInclude = value; }
        }

        /// <summary>
        /// DeleteFilesDir and DeleteFilesFile are separate attributes; nothing here combines them
        /// into one path.
        /// </summary>
        [XmlAttribute]
        public string DeleteFilesDir
        {
            get { return m_deleteFilesDir; }
            set { m_deleteFilesDir = value; }
        }

        [XmlAttribute]
        public string DeleteFilesFile
        {
            get { return m_deleteFilesFile; }
            set { m_deleteFilesFile = value; }
        }

        /// <summary>
        /// ARPKey, ARPDisplayName and ARPPublisher form one group of strings, each null unless its
        /// attribute is present.
        /// </summary>
        [XmlAttribute]
        public string ARPKey
        {
            get { return m_arpKey; }
            set { m_arpKey = value; }
        }

        [XmlAttribute]
        public string ARPDisplayName
        {
            get { return m_arpDisplayName; }
            set { m_arpDisplayName = value; }
        }

        [XmlAttribute]
        public string ARPPublisher
        {
            get { return m_arpPublisher; }
            set { m_arpPublisher = value; }
        }

        /// <summary>
        /// Stored as raw text; the command is not parsed here.
        /// </summary>
        [XmlAttribute]
        public string DIFxCommand
        {
            get { return m_diFxCommand; }
            set { m_diFxCommand = value; }
        }

        /* Print UI Functions */
        [XmlAttribute]
        public string PrintUICommand
        {
            get { return m_printUICommand; }
            set { m_printUICommand = value; }
        }

        /// <summary>
        /// A second attribute beside PrintUICommand; either can be present without the other.
        /// </summary>
        [XmlAttribute]
        public string PrintUIPrinterPortName
        {
            get { return m_printUIPrinterPortName; }
            set { m_printUIPrinterPortName = value; }
        }

        /* NetScan Functions */
        [XmlAttribute]
        public string NetScanCommand
        {
            get { return m_netScanCommand; }
            set { m_netScanCommand = value; }
        }

        /// <summary>
        /// NetScan and NetPrint each pair a command with a plug-in string, both kept as given.
        /// </summary>
        [XmlAttribute]
        public string NetScanPlugIn
        {
            get { return m_netScanPlugIn; }
            set { m_netScanPlugIn = value; }
        }

        /* NetPrint Functions */
        [XmlAttribute]
        public string NetPrintCommand
        {
            get { return m_netPrintCommand; }
            set { m_netPrintCommand = value; }
        }

        [XmlAttribute]
        public string NetPrintPlugIn
        {
            get { return m_netPrintPlugIn; }
            set { m_netPrintPlugIn = value; }
        }

        /* MSIExec Functions */
        [XmlAttribute]
        public string MSIExecCommand
        {
            get { return m_msiExecCommand; }
            set { m_msiExecCommand = value; }
        }

        /// <summary>
        /// Three independent append flags for MSIExec, each false when its attribute is missing.
        /// </summary>
        [XmlAttribute]
        public bool MSIExecAppendLangParam
        {
            get { return m_msiExecAppendLangParam; }
            set { m_msiExecAppendLangParam = value; }
        }

        [XmlAttribute]
        public bool MSIExecAppendPortParam
        {
            get { return m_msiExecAppendPortParam; }
            set { m_msiExecAppendPortParam = value; }
        }

        [XmlAttribute]
        public bool MSIExecAppendTransformParam
        {
            get { return m_msiExecAppendTransformParam; }
            set { m_msiExecAppendTransformParam = value; }
        }

        /// <summary>
        /// Carries no XmlAttribute marker, so XmlSerializer reads and writes it as a child element
        /// named MSIExecShowRebootOnError rather than as an attribute.
        /// </summary>
        public bool MSIExecShowRebootOnError
        {
            get { return m_msiExecShowRebootonError; }
            set { m_msiExecShowRebootonError = value; }
        }

        /// <summary>
        /// Also mapped to a child element for the same reason; an absent element leaves 0.
        /// </summary>
        public int MSIExecTestReturnErrorCodeValue
        {
            get { return m_msiExecTestReturnErrorCodeValue; }
            set { m_msiExecTestReturnErrorCodeValue = value; }
        }

        /* Shortcut Functions */
        [XmlAttribute]
        public string ShortcutName
        {
            get { return m_shortcutName; }
            set { m_shortcutName = value; }
        }

        /// <summary>
        /// ShortcutLocName sits beside ShortcutName, as ShortcutLocHoverDescription sits beside
        /// ShortcutHoverDescription; this class keeps both of each pair and picks neither.
        /// </summary>
        [XmlAttribute]
        public string ShortcutLocName
        {
            get { return m_shortcutLocName; }
            set { m_shortcutLocName = value; }
        }

        /// <summary>
        /// Enum attribute with the same parsing rule as Connection.
        /// </summary>
        [XmlAttribute]
        public ShortcutDestinationType ShortcutDestination
        {
            get { return m_shortcutDestination; }
            set { m_shortcutDestination = value; }
        }

        /// <summary>
        /// The XML attribute name is the property name exactly as spelled here, so config files
        /// must use ShortcutExecutuable and ShortcutExecutuableParams.
        /// </summary>
        [XmlAttribute]
        public string ShortcutExecutuable
        {
            get { return m_shortcutExecutable; }
            set { m_shortcutExecutable = value; }
        }

        [XmlAttribute]
        public string ShortcutExecutuableParams
        {
            get { return m_shortcutExecutableParams; }
            set { m_shortcutExecutableParams = value; }
        }

        [XmlAttribute]
        public string ShortcutHoverDescription
        {
            get { return m_shortcutHoverDescription; }
            set { m_shortcutHoverDescription = value; }
        }

        [XmlAttribute]
        public string ShortcutLocHoverDescription
        {
            get { return m_shortcutLocHoverDescription; }
            set { m_shortcutLocHoverDescription = value; }
        }

        /// <summary>
        /// ProcessStartCommand and ProcessStartArguments are separate strings; nothing here quotes
        /// or joins them.
        /// </summary>
        [XmlAttribute]
        public string ProcessStartCommand
        {
            get { return m_processStartCommand; }
            set { m_processStartCommand = value; }
        }

        [XmlAttribute]
        public string ProcessStartArguments
        {
            get { return m_processStartArguments; }
            set { m_processStartArguments = value; }
        }

        /// <summary>
        /// XML names follow the property names, ProcessStartWaitForReturn and
        /// ProcessStartCheckReturn, not the shorter field names.
        /// </summary>
        [XmlAttribute]
        public bool ProcessStartWaitForReturn
        {
            get { return m_processWaitForReturn; }
            set { m_processWaitForReturn = value; }
        }

        [XmlAttribute]
        public bool ProcessStartCheckReturn
        {
            get { return m_processCheckReturn; }
            set { m_processCheckReturn = value; }
        }

        /// <summary>
        /// Int attribute; a missing attribute leaves 0, and non-numeric text fails to parse.
        /// </summary>
        [XmlAttribute]
        public int ProcessStartExpectedReturn
        {
            get { return m_processExpectedReturn; }
            set { m_processExpectedReturn = value; }
        }

        /// <summary>
        /// Only a flag; this class holds no install data itself.
        /// </summary>
        [XmlAttribute]
        public bool ProcessStartPassInstallData
        {
            get { return m_processStartPassInstallData; }
            set { m_processStartPassInstallData = value; }
        }

        /// <summary>
        /// Each Argument child element becomes one list entry, in document order, with no wrapping
        /// element; the name DevQueryCommandLineItems never appears in the XML.
        /// </summary>
        [XmlElement(Type=typeof(DevQueryCommandLineItem), ElementName="Argument")]
        public List<DevQueryCommandLineItem> DevQueryCommandLineItems
        {
            get { return m_processStartDevQueryArgs; }
            set { m_processStartDevQueryArgs = value; }
        }

        /// <summary>
        /// A single string alongside the Argument list; neither refers to the other here.
        /// </summary>
        [XmlAttribute]
        public string ProcessStartDevQueryFailArgs
        {
            get { return m_processStartDevQueryFailArgs; }
            set { m_processStartDevQueryFailArgs = value; }
        }

        [XmlAttribute]
        public string ShellExecuteCommand
        {
            get { return m_shellExecuteCommand; }
            set { m_shellExecuteCommand = value; }
        }

        /// <summary>
        /// CustomCommand and TestCommand are bare strings with no companion arguments attribute,
        /// unlike the ProcessStart and InstallToolbarCheck groups.
        /// </summary>
        [XmlAttribute]
        public string CustomCommand
        {
            get { return m_customCommand; }
            set { m_customCommand = value; }
        }

        [XmlAttribute]
        public string TestCommand
        {
            get { return m_testCommand; }
            set { m_testCommand = value; }
        }

        /// <summary>
        /// Pairs with InstallToolbarCheckArguments; both are stored as given.
        /// </summary>
        [XmlAttribute]
        public string InstallToolbarCheckCommand
        {
            get { return m_installToolbarCheckCommand; }
            set { m_installToolbarCheckCommand = value; }
        }

        [XmlAttribute]
        public string InstallToolbarCheckArguments
        {
            get { return m_installToolbarCheckArguments; }
            set { m_installToolbarCheckArguments = value; }
        }

        /// <summary>
        /// Serialized as ServiceCommand although the field is m_serviceCmd; ServiceName is a
        /// separate attribute.
        /// </summary>
        [XmlAttribute]
        public string ServiceCommand
        {
            get { return m_serviceCmd; }
            set { m_serviceCmd = value; }
        }

        [XmlAttribute]
        public string ServiceName
        {
            get { return m_serviceName; }
            set { m_serviceName = value; }
        }

        /// <summary>
        /// Distinct from DevQueryCommandLineItems and ProcessStartDevQueryFailArgs; this class does
        /// not link the three.
        /// </summary>
        [XmlAttribute]
        public string DevQueryCommand
        {
            get { return m_devQueryCommand; }
            set { m_devQueryCommand = value; }
        }

        /// <summary>
        /// False when the attribute is absent.
        /// </summary>
        [XmlAttribute]
        public bool VisibleOnReconfig
        {
            get { return m_visibleOnReconfig; }
            set { m_visibleOnReconfig = value; }
        }
    }
}
