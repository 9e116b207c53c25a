// Stand-in for IXVEVO.CommonTypes.CSI, a library of the same product that can't be had here:
// the data classes and enums that InstallConfig sets and reads, with only the members it uses.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace IXVEVO.CommonTypes.CSI
{
    public enum DeviceConnectionType
    {
        None,
        USB,
        WiredNetworking,
        WirelessNetworking
    }

    public enum PDUEngineActionType
    {
        CopyFiles,
        DeleteFiles,
        AddARPEntry,
        DeleteARPEntry,
        AddProgramsAndFeatures,
        DeleteProgramsAndFeatures,
        DIFx,
        MSIExec,
        PrintUI,
        NetScan,
        NetPrint,
        ProcessStart,
        ShellExecute,
        Custom,
        Test,
        InstallToolbarCheck,
        Service
    }

    public enum ShortcutDestinationType
    {
        ProgramsHPCSI,
        Startup,
        ProgramsHP,
        Desktop
    }

    public enum HPLocalizationLanguageType
    {
        Arabic,
        Bulgarian,
        Catalan,
        ChineseSimplified,
        ChineseTraditional,
        Croatian,
        Czech,
        Danish,
        Dutch,
        English,
        Estonian,
        Finnish,
        French,
        German,
        Greek,
        Hebrew,
        Hungarian,
        Indonesian,
        Italian,
        Japanese,
        Kazakh,
        Korean,
        Latvian,
        Lithuanian,
        Norwegian,
        Polish,
        Portuguese,
        Romanian,
        Russian,
        Serbian,
        Slovak,
        Slovenian,
        Spanish,
        Swedish,
        Thai,
        Turkish,
        Ukrainian,
        Vietnamese
    }

    public enum SystemArchitectureType
    {
        Sys32Bit,
        Sys64Bit,
        Sys32or64Bit
    }

    public enum LaunchActionItemType
    {
        File,
        URL,
        Command
    }

    public class LaunchActionItem
    {
        public string Name { get; set; }
        public string NameLoc { get; set; }
        public string Description { get; set; }
        public string DescriptionLoc { get; set; }
        public LaunchActionItemType ActionType { get; set; }
        public string URL { get; set; }
        public string FileName { get; set; }
        public string Command { get; set; }
        public string CommandPath { get; set; }
        public string CommandOptions { get; set; }
    }

    public class NavigationPageItem
    {
        public string Name { get; set; }
        public string NameLoc { get; set; }
        public List<LaunchActionItem> LaunchItems { get; set; }
    }

    public class ModelInfoData
    {
        public string DeviceModelName { get; set; }
        public string UsbID { get; set; }
        public string ParbID { get; set; }
        public int NumDevNodes { get; set; }
    }

    public class ProductInformationData
    {
        public string Title { get; set; }
        public string TitleLoc { get; set; }
        public string InstanceBuildName { get; set; }
        public string InstanceID { get; set; }
        public string ParentInstanceID { get; set; }
        public string InstanceVersion { get; set; }
        public string InstanceDateCode { get; set; }
        public string ProgramGroupTitle { get; set; }
        public bool ShowSkipPnPCheckbox { get; set; }
        public bool ShowUnReachableActionItems { get; set; }
        public bool ShowEPrintText { get; set; }
        public bool SupportsSmartInstall { get; set; }
        public string FinishScreenCommentString { get; set; }
        public string CoInstallerFinishEventName { get; set; }
        public string ModelSeriesName { get; set; }
        public Regex XpUsbDeviceIdRegex { get; set; }
        public List<ModelInfoData> Models { get; set; }
        public List<LaunchActionItem> ProductLaunchActionItems { get; set; }
        public string AdditionalSWConfigFileName { get; set; }
        public string Comments { get; set; }
        public bool DocumentationOnlyInstall { get; set; }
        public bool SupportsPostInstallManager { get; set; }
        public List<LaunchActionItem> PimAutomaticLaunchActionItems { get; set; }
        public List<LaunchActionItem> PimButtonLaunchActionItems { get; set; }
        public List<LaunchActionItem> PimCheckBoxLaunchActionItems { get; set; }
    }

    public class InstallationInfoData
    {
        public string InstallPathPrefix { get; set; }
        public string InstallDataPathPrefix { get; set; }
        public string InstallDataFileName { get; set; }
        public string RegKeyBase { get; set; }
        public string Manufacturer { get; set; }
        public string PreloadExeString { get; set; }
        public string UninstallArgsString { get; set; }
        public string ForcedUninstallArgsString { get; set; }
        public string WirelessReconfigArgsString { get; set; }
        public string ConnectAnotherArgsString { get; set; }
        public string InstallerEventName { get; set; }
        public int ThreadTimeoutSeconds { get; set; }
        public int PrepareToInstallThreadTimeoutSeconds { get; set; }
        public int PnPThreadTimeOutSeconds { get; set; }
        public int InstallThreadTimeoutSeconds { get; set; }
        public bool ShowCustomerFriendlyExceptionMessage { get; set; }
        public LaunchActionItem EulaLaunchItem { get; set; }
        public LaunchActionItem FiViSpiInfoLaunchItem { get; set; }
        public LaunchActionItem InternetInfoLaunchItem { get; set; }
        public List<LaunchActionItem> HelpLaunchItems { get; set; }
    }

    public class CommunicationObjectData
    {
        public string Name { get; set; }
        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public string Version { get; set; }
        public string DateCode { get; set; }
    }

    public class SystemCheckConditionItem
    {
        public string Name { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class DevQueryCommandLineItem
    {
        public string DeviceQueryItemName { get; set; }
        public string CommandLineParameter { get; set; }
        public bool ValueRequiresQuotes { get; set; }
        public string PrependTextValue { get; set; }
    }

    public class IntPair
    {
        public int First { get; set; }
        public int Second { get; set; }
    }

    public class Installer_NetworkPrinter
    {
        public string HostName { get; set; }
        public string HardwareAddress { get; set; }
        public string IPv4Address { get; set; }
        public string IPv6Addresses { get; set; }
    }

    public class InstallDataXML
    {
        public InstallDataNode[] Install { get; set; }
        public InstallDataNode LastInstall { get; set; }
    }

    public class InstallDataNode
    {
        public string TimeStamp { get; set; }
        public string ConnectionType { get; set; }
        public string PrinterFriendlyName { get; set; }
        public string USBPrinterPort { get; set; }
        public string IPAddress { get; set; }
        public string HostName { get; set; }
        public string MACAddress { get; set; }
    }
}
