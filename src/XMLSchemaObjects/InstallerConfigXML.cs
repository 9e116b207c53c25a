// The schema of InstallerConfig.xml as XmlSerializer classes, with the members InstallerConfig reads.
// An optional value member has an "...Specified" twin that tells whether the XML gave it.
using System.Xml.Serialization;

namespace IXVEVO.XMLSchemaObjects.CSI
{
    public class InstallerConfigXML
    {
        /// <summary>
        /// Each property is a child element named after the property. An element missing from the
        /// XML leaves its property null.
        /// </summary>
        public cfgProductInfo cfgProductInfo { get; set; }
        public cfgInstallationInfo cfgInstallationInfo { get; set; }
        /// <summary>
        /// An array without XmlElement is read from a wrapper element whose items are named after
        /// the item type. Here that is cfgSupportedLanguages holding cfgLocalizationLanguageType
        /// elements.
        /// </summary>
        public cfgLocalizationLanguageType[] cfgSupportedLanguages { get; set; }
        public cfgNavPageItem[] cfgNavPageItems { get; set; }
        public cfgSystemConditionItems cfgSystemConditionItems { get; set; }
        public cfgSystemCheckConditions cfgSystemCheckConditions { get; set; }
        public cfgConnectionItem[] cfgConnectionItems { get; set; }
        public cfgPDUEngineItem[] cfgPDUEngineItems { get; set; }
        public cfgPDUItem[] cfgPDUItems { get; set; }
        /// <summary>
        /// Uses the base component type, so only its five shared attributes are read for the
        /// wireless communication model.
        /// </summary>
        public cfgComponentItem cfgWirelessCommunicationModel { get; set; }
    }

    public class cfgProductInfo
    {
        /// <summary>
        /// Every scalar of the product info is an attribute of its element. A string attribute that
        /// is absent stays null.
        /// </summary>
        [XmlAttribute]
        public string Title { get; set; }

        [XmlAttribute]
        public string TitleLoc { get; set; }

        [XmlAttribute]
        public string InstanceBuildName { get; set; }

        [XmlAttribute]
        public string InstanceID { get; set; }

        [XmlAttribute]
        public string ParentInstanceID { get; set; }

        [XmlAttribute]
        public string InstanceVersion { get; set; }

        [XmlAttribute]
        public string InstanceDateCode { get; set; }

        [XmlAttribute]
        public string ProgramGroupTitle { get; set; }

        /// <summary>
        /// XmlSerializer sets the Specified twin to true when the attribute is present, and on
        /// writing leaves the attribute out while the twin is false. For example,
        /// ShowSkipPnPCheckbox="false" gives false with twin true, while no attribute gives false
        /// with twin false.
        /// </summary>
        [XmlAttribute]
        public bool ShowSkipPnPCheckbox { get; set; }

        [XmlIgnore]
        public bool ShowSkipPnPCheckboxSpecified { get; set; }

        /// <summary>
        /// This flag has no twin, so a missing attribute and "false" both read as false. Boolean
        /// text must be true, false, 1 or 0, or reading fails.
        /// </summary>
        [XmlAttribute]
        public bool ShowUnReachableActionItems { get; set; }

        [XmlAttribute]
        public bool ShowEPrintText { get; set; }

        [XmlIgnore]
        public bool ShowEPrintTextSpecified { get; set; }

        [XmlAttribute]
        public bool SupportsSmartInstall { get; set; }

        [XmlIgnore]
        public bool SupportsSmartInstallSpecified { get; set; }

        [XmlAttribute]
        public string FinishScreenCommentStringKey { get; set; }

        [XmlAttribute]
        public string AdditionalSWConfigFileName { get; set; }

        [XmlAttribute]
        public string Comments { get; set; }

        [XmlAttribute]
        public bool DocumentationOnlyInstall { get; set; }

        [XmlIgnore]
        public bool DocumentationOnlyInstallSpecified { get; set; }

        [XmlAttribute]
        public bool SupportsPostInstallManager { get; set; }

        [XmlIgnore]
        public bool SupportsPostInstallManagerSpecified { get; set; }

        /// <summary>
        /// Read from a CoInstallerFinishEvent wrapper whose children are FinishEventName elements.
        /// </summary>
        [XmlArrayItem("FinishEventName")]
        public cfgProductInfoFinishEventName[] CoInstallerFinishEvent { get; set; }

        public cfgProductInfoModels Models { get; set; }

        /// <summary>
        /// A wrapper element holding cfgLaunchActionItem children, each read as a
        /// cfgLaunchActionItem.
        /// </summary>
        public cfgLaunchActionItem[] ProductLaunchActionItems { get; set; }

        /// <summary>
        /// Groups the three post-install launch lists, each a wrapper of cfgLaunchActionItem
        /// elements.
        /// </summary>
        public cfgProductInfoPostInstallManagerLaunchActionItems PostInstallManagerLaunchActionItems { get; set; }
    }

    /// <summary>
    /// If and NotIf are kept as plain strings and nothing here evaluates them.
    /// </summary>
    public class cfgProductInfoFinishEventName
    {
        [XmlAttribute]
        public string If { get; set; }

        [XmlAttribute]
        public string NotIf { get; set; }

        /// <summary>
        /// The element's text content becomes Value.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }

    public class cfgProductInfoModels
    {
        [XmlAttribute]
        public string SeriesName { get; set; }

        /// <summary>
        /// Kept as a plain string. Nothing in this class compiles or checks it as a pattern.
        /// </summary>
        [XmlAttribute]
        public string XPUSBDeviceIDRegex { get; set; }

        /// <summary>
        /// With XmlElement the Model elements sit directly inside Models with no wrapper. If there
        /// are none, the array stays null.
        /// </summary>
        [XmlElement]
        public cfgProductInfoModelsModel[] Model { get; set; }
    }

    public class cfgProductInfoModelsModel
    {
        [XmlAttribute]
        public string DeviceModelName { get; set; }

        [XmlAttribute]
        public string UsbID { get; set; }

        [XmlAttribute]
        public string ParbID { get; set; }

        /// <summary>
        /// An int with no twin: a missing attribute reads as 0, and text that is not a 32-bit
        /// integer fails deserialization.
        /// </summary>
        [XmlAttribute]
        public int NumDevNodes { get; set; }
    }

    public class cfgProductInfoPostInstallManagerLaunchActionItems
    {
        public cfgLaunchActionItem[] AutomaticLaunchActionItems { get; set; }
        public cfgLaunchActionItem[] ButtonLaunchActionItems { get; set; }
        public cfgLaunchActionItem[] CheckBoxLaunchActionItems { get; set; }
    }

    public class cfgInstallationInfo
    {
        [XmlAttribute]
        public string InstallPathPrefix { get; set; }

        [XmlAttribute]
        public string InstallDataPathPrefix { get; set; }

        [XmlAttribute]
        public string InstallDataFileName { get; set; }

        [XmlAttribute]
        public string RegKeyBase { get; set; }

        [XmlAttribute]
        public string Manufacturer { get; set; }

        [XmlAttribute]
        public string PreloadExeString { get; set; }

        [XmlAttribute]
        public string UninstallArgsString { get; set; }

        [XmlAttribute]
        public string ForcedUninstallArgsString { get; set; }

        [XmlAttribute]
        public string WirelessReconfigArgsString { get; set; }

        [XmlAttribute]
        public string ConnectAnotherArgsString { get; set; }

        [XmlAttribute]
        public string InstallerEventName { get; set; }

        /// <summary>
        /// Unlike the three timeouts below it, this one has no twin, so a missing attribute cannot
        /// be told apart from an explicit 0.
        /// </summary>
        [XmlAttribute]
        public int ThreadTimeoutSeconds { get; set; }

        [XmlAttribute]
        public int PrepareToInstallThreadTimeoutSeconds { get; set; }

        /// <summary>
        /// Lets a reader tell a missing timeout from one set to 0.
        /// </summary>
        [XmlIgnore]
        public bool PrepareToInstallThreadTimeoutSecondsSpecified { get; set; }

        [XmlAttribute]
        public int PnPThreadTimeOutSeconds { get; set; }

        [XmlIgnore]
        public bool PnPThreadTimeOutSecondsSpecified { get; set; }

        [XmlAttribute]
        public int InstallThreadTimeoutSeconds { get; set; }

        [XmlIgnore]
        public bool InstallThreadTimeoutSecondsSpecified { get; set; }

        [XmlAttribute]
        public bool ShowCustomerFriendlyExceptionMessage { get; set; }

        /// <summary>
        /// Holds the EULA, FiViSpyInfo and InternetInfo elements, each wrapping one launch action
        /// item.
        /// </summary>
        public cfgInstallationInfoLocalizedContent LocalizedContent { get; set; }

        public cfgInstallationInfoHelpContent HelpContent { get; set; }
    }

    public class cfgInstallationInfoLocalizedContent
    {
        public cfgLocalizedContentItem EULA { get; set; }
        public cfgLocalizedContentItem FiViSpyInfo { get; set; }
        public cfgLocalizedContentItem InternetInfo { get; set; }
    }

    public class cfgLocalizedContentItem
    {
        /// <summary>
        /// The single child element is named cfgLaunchActionItem after this property.
        /// </summary>
        public cfgLaunchActionItem cfgLaunchActionItem { get; set; }
    }

    public class cfgInstallationInfoHelpContent
    {
        /// <summary>
        /// A wrapper element holding cfgLaunchActionItem children.
        /// </summary>
        public cfgLaunchActionItem[] HelpContentItems { get; set; }
    }

    public class cfgLocalizationLanguageType
    {
        /// <summary>
        /// The attribute text must match an enum member name exactly. Name="ChineseSimplified"
        /// reads, but any other spelling or case makes deserialization fail.
        /// </summary>
        [XmlAttribute]
        public cfgLocalizationLanguageTypeName Name { get; set; }
    }

    /// <summary>
    /// Members take implicit values from 0 upward in order, so Arabic is 0 and Vietnamese is 37.
    /// Reordering them changes the numbers but not the XML text.
    /// </summary>
    public enum cfgLocalizationLanguageTypeName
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

    public class cfgNavPageItem
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string NameLoc { get; set; }

        [XmlAttribute]
        public string If { get; set; }

        [XmlAttribute]
        public string NotIf { get; set; }

        /// <summary>
        /// With XmlElement, repeated cfgLaunchActionItem elements sit directly inside the page
        /// element.
        /// </summary>
        [XmlElement]
        public cfgLaunchActionItem[] cfgLaunchActionItem { get; set; }
    }

    /// <summary>
    /// One shape for every launch item. URL, file and command attributes sit side by side, and the
    /// ones an item does not give stay null.
    /// </summary>
    public class cfgLaunchActionItem
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string NameLoc { get; set; }

        [XmlAttribute]
        public string Descr { get; set; }

        [XmlAttribute]
        public string DescrLoc { get; set; }

        [XmlAttribute]
        public string If { get; set; }

        [XmlAttribute]
        public string NotIf { get; set; }

        /// <summary>
        /// No twin, so a launch item without an Enabled attribute reads as not enabled.
        /// </summary>
        [XmlAttribute]
        public bool Enabled { get; set; }

        [XmlAttribute]
        public string URLBase { get; set; }

        [XmlAttribute]
        public string URLDefault { get; set; }

        /// <summary>
        /// This flag and the two URLAdd flags after it have twins, so an absent attribute is
        /// distinguishable from "false".
        /// </summary>
        [XmlAttribute]
        public bool URLAddLangParams { get; set; }

        [XmlIgnore]
        public bool URLAddLangParamsSpecified { get; set; }

        [XmlAttribute]
        public bool URLAddCCParams { get; set; }

        [XmlIgnore]
        public bool URLAddCCParamsSpecified { get; set; }

        [XmlAttribute]
        public bool URLAddClientParam { get; set; }

        [XmlIgnore]
        public bool URLAddClientParamSpecified { get; set; }

        [XmlAttribute]
        public string URLClientParamValue { get; set; }

        [XmlAttribute]
        public string FilePath { get; set; }

        [XmlAttribute]
        public string FileNameBase { get; set; }

        [XmlAttribute]
        public string FileExtension { get; set; }

        [XmlAttribute]
        public string FileNameDefault { get; set; }

        [XmlAttribute]
        public string Command { get; set; }

        [XmlAttribute]
        public string CommandPath { get; set; }

        [XmlAttribute]
        public string CommandOptions { get; set; }
    }

    public class cfgSystemConditionItems
    {
        /// <summary>
        /// Repeated cfgSystemConditionItem elements appear directly inside this element, with no
        /// inner wrapper.
        /// </summary>
        [XmlElement]
        public cfgSystemConditionItem[] cfgSystemConditionItem { get; set; }
    }

    public class cfgSystemConditionItem
    {
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Each numeric attribute of a condition has a Specified twin so a missing value is not
        /// confused with 0. Values outside the int range make reading fail.
        /// </summary>
        [XmlAttribute]
        public int CurrentOSPlatform { get; set; }

        [XmlIgnore]
        public bool CurrentOSPlatformSpecified { get; set; }

        [XmlAttribute]
        public int CurrentOSVersionMajor { get; set; }

        [XmlIgnore]
        public bool CurrentOSVersionMajorSpecified { get; set; }

        [XmlAttribute]
        public int CurrentOSVersionMinor { get; set; }

        [XmlIgnore]
        public bool CurrentOSVersionMinorSpecified { get; set; }

        [XmlAttribute]
        public int CurrentOSVersionSuiteMask { get; set; }

        [XmlIgnore]
        public bool CurrentOSVersionSuiteMaskSpecified { get; set; }

        [XmlAttribute]
        public int CurrentOSVersionProductType { get; set; }

        [XmlIgnore]
        public bool CurrentOSVersionProductTypeSpecified { get; set; }

        [XmlAttribute]
        public int CurrentOSVersionServicePack { get; set; }

        [XmlIgnore]
        public bool CurrentOSVersionServicePackSpecified { get; set; }

        [XmlAttribute]
        public int MinOSVersionMajor { get; set; }

        [XmlIgnore]
        public bool MinOSVersionMajorSpecified { get; set; }

        [XmlAttribute]
        public int MinOSVersionMinor { get; set; }

        [XmlIgnore]
        public bool MinOSVersionMinorSpecified { get; set; }

        [XmlAttribute]
        public int MinOSVersionProductType { get; set; }

        [XmlIgnore]
        public bool MinOSVersionProductTypeSpecified { get; set; }

        [XmlAttribute]
        public int MinOSVersionServicePack { get; set; }

        [XmlIgnore]
        public bool MinOSVersionServicePackSpecified { get; set; }

        /// <summary>
        /// Architecture and language are plain strings and stay null when absent.
        /// </summary>
        [XmlAttribute]
        public string CurrentArchitecture { get; set; }

        [XmlAttribute]
        public string CurrentLanguage { get; set; }

        [XmlAttribute]
        public int MinRAM { get; set; }

        [XmlIgnore]
        public bool MinRAMSpecified { get; set; }

        [XmlAttribute]
        public int MinDiskSpace { get; set; }

        [XmlIgnore]
        public bool MinDiskSpaceSpecified { get; set; }

        [XmlAttribute]
        public int MinScreenResX { get; set; }

        [XmlIgnore]
        public bool MinScreenResXSpecified { get; set; }

        [XmlAttribute]
        public int MinScreenResY { get; set; }

        [XmlIgnore]
        public bool MinScreenResYSpecified { get; set; }
    }

    public class cfgSystemCheckConditions
    {
        /// <summary>
        /// Each of the three lists is a wrapper whose children are all named Condition. Each list
        /// uses its own item type.
        /// </summary>
        [XmlArrayItem("Condition")]
        public cfgSystemCheckConditionsCondition[] BlockConditions { get; set; }

        [XmlArrayItem("Condition")]
        public cfgSystemCheckConditionsCondition1[] SupportedConditions { get; set; }

        [XmlArrayItem("Condition")]
        public cfgSystemCheckConditionsCondition2[] MinimumOnlyConditions { get; set; }
    }

    public class cfgSystemCheckConditionsCondition
    {
        /// <summary>
        /// Both attributes are strings and stay null when absent.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string ErrorMessageLoc { get; set; }
    }

    /// <summary>
    /// Adds nothing to the base condition and only gives the supported list its own type.
    /// </summary>
    public class cfgSystemCheckConditionsCondition1 : cfgSystemCheckConditionsCondition
    {
    }

    /// <summary>
    /// Adds nothing to the base condition and only gives the minimum-only list its own type.
    /// </summary>
    public class cfgSystemCheckConditionsCondition2 : cfgSystemCheckConditionsCondition
    {
    }

    /// <summary>A component the installer loads: the wireless communication model, and the base of connections and PDUs.</summary>
    public class cfgComponentItem
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string AssemblyName { get; set; }

        [XmlAttribute]
        public string ClassName { get; set; }

        [XmlAttribute]
        public string Version { get; set; }

        [XmlAttribute]
        public string DateCode { get; set; }
    }

    /// <summary>
    /// Extends the five component attributes with display and condition attributes.
    /// </summary>
    public class cfgConnectionItem : cfgComponentItem
    {
        [XmlAttribute]
        public string NameLoc { get; set; }

        [XmlAttribute]
        public string If { get; set; }

        [XmlAttribute]
        public string NotIf { get; set; }

        /// <summary>
        /// No twin, so a missing attribute reads as false.
        /// </summary>
        [XmlAttribute]
        public bool IsDefaultConnection { get; set; }

        /// <summary>
        /// A child element whose text gives the connection type.
        /// </summary>
        public cfgConnectionItemConnectionType ConnectionType { get; set; }
    }

    public class cfgConnectionItemConnectionType
    {
        /// <summary>
        /// The text must be exactly USB, WiredNetwork or WirelessNetwork, or reading fails.
        /// </summary>
        [XmlText]
        public cfgDeviceConnectionType cfgDeviceConnectionType { get; set; }
    }

    public enum cfgDeviceConnectionType
    {
        USB,
        WiredNetwork,
        WirelessNetwork
    }

    public class cfgPDUEngineItem : cfgComponentItem
    {
        [XmlAttribute]
        public string PDUTypeID { get; set; }
    }

    /// <summary>
    /// Extends the component attributes with PDU identity, visibility and selection flags.
    /// </summary>
    public class cfgPDUItem : cfgComponentItem
    {
        [XmlAttribute]
        public string NameLoc { get; set; }

        [XmlAttribute]
        public string If { get; set; }

        [XmlAttribute]
        public string NotIf { get; set; }

        [XmlAttribute]
        public string PDUID { get; set; }

        [XmlAttribute]
        public string PDUTypeID { get; set; }

        /// <summary>
        /// These visibility and selection flags have no twins and read as false when absent. Only
        /// IsInternetComponent below has one.
        /// </summary>
        [XmlAttribute]
        public bool IsCustomerVisibleAtInstall { get; set; }

        [XmlAttribute]
        public bool IsCustomerVisiblePostInstall { get; set; }

        [XmlAttribute]
        public bool IsCritical { get; set; }

        [XmlAttribute]
        public bool IsSelectedByDefault { get; set; }

        [XmlAttribute]
        public bool IsIndividuallySelectable { get; set; }

        [XmlAttribute]
        public bool IsInternetComponent { get; set; }

        [XmlIgnore]
        public bool IsInternetComponentSpecified { get; set; }

        [XmlAttribute]
        public bool IsToolbar { get; set; }

        [XmlAttribute]
        public string PDUDataPath { get; set; }

        /// <summary>
        /// A cfgPDUDependencies wrapper whose PDUName children hold one name each as text.
        /// </summary>
        [XmlArrayItem("PDUName")]
        public string[] cfgPDUDependencies { get; set; }

        /// <summary>
        /// Holds one cfgInstallablePDUElements child element.
        /// </summary>
        public cfgPDUItemPDUElements PDUElements { get; set; }
    }

    public class cfgPDUItemPDUElements
    {
        public cfgInstallablePDUElements cfgInstallablePDUElements { get; set; }
    }

    public class cfgInstallablePDUElements
    {
        [XmlAttribute]
        public string PrintDriverModelName { get; set; }

        [XmlAttribute]
        public string ScanDriverModelName { get; set; }

        /// <summary>
        /// Five lists of engine actions, one per phase. Each is a wrapper of cfgPDUEngineActionItem
        /// elements and stays null when absent.
        /// </summary>
        public cfgPDUEngineActionItem[] PrepareToInstallActions { get; set; }
        public cfgPDUEngineActionItem[] InstallActions { get; set; }
        public cfgPDUEngineActionItem[] FinishActions { get; set; }
        public cfgPDUEngineActionItem[] PostInstallActions { get; set; }
        public cfgPDUEngineActionItem[] UninstallActions { get; set; }
        /// <summary>
        /// A wrapper of cfgInfFileName elements.
        /// </summary>
        public cfgInfFileName[] InfFileNames { get; set; }
    }

    public class cfgInfFileName
    {
        [XmlAttribute]
        public string If { get; set; }

        [XmlAttribute]
        public string NotIf { get; set; }

        [XmlAttribute]
        public bool LeaveInDriverStore { get; set; }

        [XmlIgnore]
        public bool LeaveInDriverStoreSpecified { get; set; }

        [XmlAttribute]
        public bool IsDriverInstallFile { get; set; }

        [XmlIgnore]
        public bool IsDriverInstallFileSpecified { get; set; }

        /// <summary>
        /// The element's text is the file name. The attributes are flags about it.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>
    /// One class covers every action type. The ActionType element selects the kind, and the
    /// attributes that kind does not use stay null or false.
    /// </summary>
    public class cfgPDUEngineActionItem
    {
        [XmlAttribute]
        public string If { get; set; }

        [XmlAttribute]
        public string NotIf { get; set; }

        [XmlAttribute]
        public string Connection { get; set; }

        [XmlAttribute]
        public bool SkipOnReconnect { get; set; }

        [XmlIgnore]
        public bool SkipOnReconnectSpecified { get; set; }

        [XmlAttribute]
        public bool SkipOnHWFirst { get; set; }

        [XmlIgnore]
        public bool SkipOnHWFirstSpecified { get; set; }

        [XmlAttribute]
        public bool VisibleOnReconfig { get; set; }

        [XmlIgnore]
        public bool VisibleOnReconfigSpecified { get; set; }

        [XmlAttribute]
        public string CopyFilesSourceFile { get; set; }

        [XmlAttribute]
        public string CopyFilesToFile { get; set; }

        [XmlAttribute]
        public string CopyFilesSourceDir { get; set; }

        [XmlAttribute]
        public string CopyFilesToDir { get; set; }

        [XmlAttribute]
        public string CopyFilesInclude { get; set; }

        [XmlAttribute]
        public string DeleteFilesDir { get; set; }

        [XmlAttribute]
        public string DeleteFilesFile { get; set; }

        [XmlAttribute]
        public string ARPKey { get; set; }

        [XmlAttribute]
        public string ARPDisplayName { get; set; }

        [XmlAttribute]
        public string ARPPublisher { get; set; }

        [XmlAttribute]
        public string ShortcutName { get; set; }

        [XmlAttribute]
        public string ShortcutLocName { get; set; }

        [XmlAttribute]
        public string ShortcutDestination { get; set; }

        [XmlAttribute]
        public string ShortcutExecutuable { get; set; }

        [XmlAttribute]
        public string ShortcutExecutuableParams { get; set; }

        [XmlAttribute]
        public string ShortcutHoverDescription { get; set; }

        [XmlAttribute]
        public string ShortcutLocHoverDescription { get; set; }

        [XmlAttribute]
        public string DIFxCommand { get; set; }

        [XmlAttribute]
        public string MSIExecCommand { get; set; }

        [XmlAttribute]
        public bool MSIExecAppendLangParam { get; set; }

        [XmlIgnore]
        public bool MSIExecAppendLangParamSpecified { get; set; }

        [XmlAttribute]
        public bool MSIExecShowRebootOnError { get; set; }

        [XmlIgnore]
        public bool MSIExecShowRebootOnErrorSpecified { get; set; }

        /// <summary>
        /// An int with a twin, so a missing value is not taken as an expected code of 0.
        /// </summary>
        [XmlAttribute]
        public int MSIExecTestReturnErrorCodeValue { get; set; }

        [XmlIgnore]
        public bool MSIExecTestReturnErrorCodeValueSpecified { get; set; }

        [XmlAttribute]
        public bool MSIExecAppendPortParam { get; set; }

        [XmlIgnore]
        public bool MSIExecAppendPortParamSpecified { get; set; }

        [XmlAttribute]
        public bool MSIExecAppendTransformParam { get; set; }

        [XmlIgnore]
        public bool MSIExecAppendTransformParamSpecified { get; set; }

        [XmlAttribute]
        public string PrintUICommand { get; set; }

        [XmlAttribute]
        public string PrintUIPrinterPortName { get; set; }

        [XmlAttribute]
        public string NetScanCommand { get; set; }

        [XmlAttribute]
        public string NetScanPlugIn { get; set; }

        [XmlAttribute]
        public string NetPrintCommand { get; set; }

        [XmlAttribute]
        public string NetPrintPlugIn { get; set; }

        [XmlAttribute]
        public string ProcessStartCommand { get; set; }

        [XmlAttribute]
        public string ProcessStartArguments { get; set; }

        [XmlAttribute]
        public bool ProcessStartWaitForReturn { get; set; }

        [XmlIgnore]
        public bool ProcessStartWaitForReturnSpecified { get; set; }

        [XmlAttribute]
        public bool ProcessStartCheckReturn { get; set; }

        [XmlIgnore]
        public bool ProcessStartCheckReturnSpecified { get; set; }

        [XmlAttribute]
        public int ProcessStartExpectedReturn { get; set; }

        [XmlIgnore]
        public bool ProcessStartExpectedReturnSpecified { get; set; }

        [XmlAttribute]
        public bool ProcessStartPassInstallData { get; set; }

        [XmlIgnore]
        public bool ProcessStartPassInstallDataSpecified { get; set; }

        [XmlAttribute]
        public string ProcessStartDevQueryFailArgs { get; set; }

        [XmlAttribute]
        public string ShellExecuteCommand { get; set; }

        [XmlAttribute]
        public string CustomCommand { get; set; }

        [XmlAttribute]
        public string TestCommand { get; set; }

        [XmlAttribute]
        public string InstallToolbarCheckCommand { get; set; }

        [XmlAttribute]
        public string InstallToolbarCheckArguments { get; set; }

        [XmlAttribute]
        public string ServiceName { get; set; }

        [XmlAttribute]
        public string ServiceCommand { get; set; }

        /// <summary>
        /// A child element whose text must be a cfgPDUEngineActionType member name.
        /// </summary>
        public cfgPDUEngineActionItemActionType ActionType { get; set; }

        /// <summary>
        /// Holds repeated cfgQueryCommandLineItem elements with no inner wrapper.
        /// </summary>
        public cfgPDUEngineActionItemProcessStartDevQueryItems ProcessStartDevQueryItems { get; set; }
    }

    public class cfgPDUEngineActionItemActionType
    {
        [XmlText]
        public cfgPDUEngineActionType cfgPDUEngineActionType { get; set; }
    }

    /// <summary>
    /// Members take implicit values from 0 upward in order. The XML uses the names, not the
    /// numbers.
    /// </summary>
    public enum cfgPDUEngineActionType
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

    public class cfgPDUEngineActionItemProcessStartDevQueryItems
    {
        [XmlElement]
        public cfgQueryCommandLineItem[] cfgQueryCommandLineItem { get; set; }
    }

    public class cfgQueryCommandLineItem
    {
        [XmlAttribute]
        public string DeviceQueryItemName { get; set; }

        [XmlAttribute]
        public string CommandLineParameter { get; set; }

        /// <summary>
        /// Has a twin, so an absent attribute can be told apart from "false".
        /// </summary>
        [XmlAttribute]
        public bool ValueRequiresQuotes { get; set; }

        [XmlIgnore]
        public bool ValueRequiresQuotesSpecified { get; set; }

        /// <summary>
        /// A plain string that stays null when absent.
        /// </summary>
        [XmlAttribute]
        public string PrependTextValue { get; set; }
    }
}
