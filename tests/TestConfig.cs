/*
 * Gives each test its own installer config on disk and loads it the way the installer does. The
 * constructor makes a uniquely named temp folder, writes the given XML there as
 * InstallerConfig.xml, makes that folder current and switches both cultures to de-DE. Load wraps
 * the command line in InstallOptions, InstallerConfigFileName and InstallerConfigFileStream, then
 * builds an InstallerConfig from that stream. Every Load call shares the fixture's Checker,
 * Strings, Localization and Log. Dispose restores the saved directory and cultures and then
 * deletes the folder, so the fixture belongs in a using block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using IXVEVO.CommonTools.CSI;
using IXVEVO.InstallConfig.CSI;
using IXVEVO.InstallTools.CSI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IXVEVO.InstallConfig.CSI.Tests
{
    /// <summary>
    /// Writes an InstallerConfig.xml into a new temp folder, makes that folder current, and loads it
    /// the way the installer does: options, file name, file stream, resolver, checker and lookups.
    /// </summary>
    internal sealed class TestConfig : IDisposable
    {
        /// <summary>
        /// Guid1 is the engine's PDUTypeID, the Driver item's PDUTypeID, and both IDs of WinTool.
        /// Guid2 is only the Driver's PDUID, so tests can tell the items apart by these values.
        /// </summary>
        public const string Guid1 = "11111111-1111-1111-1111-111111111111";
        public const string Guid2 = "22222222-2222-2222-2222-222222222222";

        /// <summary>
        /// The literal is verbatim with single-quoted attributes, and the GUIDs are joined in by
        /// constant concatenation, so it stays a compile-time const. The 'Always' condition has no
        /// criteria, while 'Windows' sets platform, version, architecture, language, RAM and screen
        /// limits. Items marked If='Windows' or NotIf='Always' sit next to unconditional ones.
        /// 'Off' has no Enabled attribute and 'Empty' has no target, so tests can cover those cases
        /// alongside the complete items.
        /// </summary>
        public const string Full = @"<InstallerConfigXML>
  <cfgProductInfo Title='Printer P100' TitleLoc='strTitle' InstanceBuildName='Build7' InstanceID='P100Inst' ParentInstanceID='Parent1'
      InstanceVersion='1.2' InstanceDateCode='20261210' ProgramGroupTitle='P100 Tools' ShowSkipPnPCheckbox='true'
      ShowUnReachableActionItems='true' ShowEPrintText='true' SupportsSmartInstall='true' FinishScreenCommentStringKey='strFinish'
      SupportsPostInstallManager='true'>
    <CoInstallerFinishEvent>
      <FinishEventName If='Windows'>WindowsEvent</FinishEventName>
      <FinishEventName NotIf='Always'>NotAlwaysEvent</FinishEventName>
      <FinishEventName If='Always'>P100Finished</FinishEventName>
    </CoInstallerFinishEvent>
    <Models SeriesName='P100 Series' XPUSBDeviceIDRegex='USBPRINT.*P100'>
      <Model DeviceModelName='P100' UsbID='0x03F0' ParbID='PB1' NumDevNodes='2' />
    </Models>
    <ProductLaunchActionItems>
      <cfgLaunchActionItem Name='Support' URLDefault='https://support.example.test/p100' />
    </ProductLaunchActionItems>
    <PostInstallManagerLaunchActionItems>
      <ButtonLaunchActionItems>
        <cfgLaunchActionItem Name='Register' URLBase='https://register.example.test/?p=p100' URLAddClientParam='true' URLClientParamValue='pim' />
      </ButtonLaunchActionItems>
    </PostInstallManagerLaunchActionItems>
  </cfgProductInfo>
  <cfgInstallationInfo InstallPathPrefix='/opt/Vendor' InstallDataPathPrefix='%InstallerRoot%/data' InstallDataFileName='InstallData.xml'
      Manufacturer='Vendor' PreloadExeString='%InstallerRootParent%/setup.exe' UninstallArgsString='-uninstall %InstanceID%'
      ForcedUninstallArgsString='-force' InstallerEventName='InstallerEvent' ThreadTimeoutSeconds='60' PnPThreadTimeOutSeconds='90'>
    <LocalizedContent>
      <EULA><cfgLaunchActionItem Name='EULA' FilePath='%InstallerRoot%' FileNameBase='eula' FileExtension='.txt' FileNameDefault='eula.txt' /></EULA>
    </LocalizedContent>
    <HelpContent><HelpContentItems><cfgLaunchActionItem Name='Help' Enabled='true' URLDefault='https://help.example.test' /></HelpContentItems></HelpContent>
  </cfgInstallationInfo>
  <cfgSupportedLanguages>
    <cfgLocalizationLanguageType Name='English' />
    <cfgLocalizationLanguageType Name='German' />
  </cfgSupportedLanguages>
  <cfgNavPageItems>
    <cfgNavPageItem Name='Start' NameLoc='strStart'>
      <cfgLaunchActionItem Name='Web' NameLoc='strWeb' Enabled='true' URLBase='https://www.example.test/?p=p100'
          URLAddLangParams='true' URLAddCCParams='true' URLAddClientParam='true' URLClientParamValue='csi' />
      <cfgLaunchActionItem Name='Readme' Enabled='true' FilePath='%InstallerRoot%' FileNameBase='readme' FileExtension='.txt' FileNameDefault='readme.txt' />
      <cfgLaunchActionItem Name='Tool' Enabled='true' Command='tool' CommandPath='%InstallerRoot%/bin' CommandOptions='-quiet' />
      <cfgLaunchActionItem Name='Off' URLDefault='https://off.example.test' />
      <cfgLaunchActionItem Name='Empty' Enabled='true' />
      <cfgLaunchActionItem Name='WinOnly' If='Windows' Enabled='true' URLDefault='https://win.example.test' />
    </cfgNavPageItem>
    <cfgNavPageItem Name='WindowsPage' If='Windows'><cfgLaunchActionItem Name='X' Enabled='true' URLDefault='https://x.example.test' /></cfgNavPageItem>
    <cfgNavPageItem Name='NotHere' NotIf='Always'><cfgLaunchActionItem Name='Y' Enabled='true' URLDefault='https://y.example.test' /></cfgNavPageItem>
  </cfgNavPageItems>
  <cfgSystemConditionItems>
    <cfgSystemConditionItem Name='Always' />
    <cfgSystemConditionItem Name='Windows' CurrentOSPlatform='2' MinOSVersionMajor='6' CurrentArchitecture='64bit' CurrentLanguage='German'
        MinRAM='512' MinScreenResX='800' MinScreenResY='600' />
  </cfgSystemConditionItems>
  <cfgSystemCheckConditions>
    <BlockConditions><Condition Name='Windows' ErrorMessageLoc='strBlocked' /></BlockConditions>
    <SupportedConditions><Condition Name='Always' ErrorMessageLoc='strSupported' /></SupportedConditions>
    <MinimumOnlyConditions><Condition Name='Always' ErrorMessageLoc='strMinimum' /></MinimumOnlyConditions>
  </cfgSystemCheckConditions>
  <cfgConnectionItems>
    <cfgConnectionItem Name='USBConnection' AssemblyName='Usb.dll' ClassName='UsbConn' IsDefaultConnection='true'><ConnectionType>USB</ConnectionType></cfgConnectionItem>
    <cfgConnectionItem Name='WiredNetworkConnection' AssemblyName='Net.dll' ClassName='NetConn'><ConnectionType>WiredNetwork</ConnectionType></cfgConnectionItem>
    <cfgConnectionItem Name='WirelessNetworkConnection' If='Windows'><ConnectionType>WirelessNetwork</ConnectionType></cfgConnectionItem>
  </cfgConnectionItems>
  <cfgPDUEngineItems>
    <cfgPDUEngineItem Name='Engine' AssemblyName='Engine.dll' ClassName='Engine' Version='2' DateCode='2026' PDUTypeID='" + Guid1 + @"' />
  </cfgPDUEngineItems>
  <cfgPDUItems>
    <cfgPDUItem Name='Driver' NameLoc='strDriver' PDUID='" + Guid2 + @"' PDUTypeID='" + Guid1 + @"' IsCritical='true'
        IsSelectedByDefault='true' IsInternetComponent='true' PDUDataPath='%InstallerRoot%/driver'>
      <cfgPDUDependencies><PDUName>Base</PDUName></cfgPDUDependencies>
      <PDUElements>
        <cfgInstallablePDUElements PrintDriverModelName='P100 PCL' ScanDriverModelName='P100 Scan'>
          <PrepareToInstallActions>
            <cfgPDUEngineActionItem Connection='USB' CopyFilesSourceDir='%InstallerRoot%/files' CopyFilesToDir='/opt/Vendor/%InstanceID%' SkipOnReconnect='true'>
              <ActionType>CopyFiles</ActionType>
            </cfgPDUEngineActionItem>
          </PrepareToInstallActions>
          <InstallActions>
            <cfgPDUEngineActionItem Connection='WiredNetwork' ProcessStartCommand='%InstallerRoot%/setup' ProcessStartArguments='-s'
                ProcessStartWaitForReturn='true' ProcessStartDevQueryFailArgs='-nodev'>
              <ActionType>ProcessStart</ActionType>
              <ProcessStartDevQueryItems><cfgQueryCommandLineItem DeviceQueryItemName='IP' CommandLineParameter='-ip' ValueRequiresQuotes='true' /></ProcessStartDevQueryItems>
            </cfgPDUEngineActionItem>
            <cfgPDUEngineActionItem MSIExecCommand='%InstallerRoot%/p.msi' MSIExecAppendLangParam='true'><ActionType>MSIExec</ActionType></cfgPDUEngineActionItem>
            <cfgPDUEngineActionItem If='Windows' DIFxCommand='install'><ActionType>DIFx</ActionType></cfgPDUEngineActionItem>
          </InstallActions>
          <PostInstallActions>
            <cfgPDUEngineActionItem ShortcutName='%InstanceID% Tools' ShortcutDestination='Desktop'><ActionType>AddProgramsAndFeatures</ActionType></cfgPDUEngineActionItem>
          </PostInstallActions>
          <UninstallActions>
            <cfgPDUEngineActionItem ServiceName='Spooler' ServiceCommand='restart'><ActionType>Service</ActionType></cfgPDUEngineActionItem>
          </UninstallActions>
          <InfFileNames>
            <cfgInfFileName IsDriverInstallFile='true'>p100.inf</cfgInfFileName>
            <cfgInfFileName LeaveInDriverStore='true'>shared.inf</cfgInfFileName>
            <cfgInfFileName If='Windows'>win.inf</cfgInfFileName>
          </InfFileNames>
        </cfgInstallablePDUElements>
      </PDUElements>
    </cfgPDUItem>
    <cfgPDUItem Name='WinTool' If='Windows' PDUID='" + Guid1 + @"' PDUTypeID='" + Guid1 + @"' />
  </cfgPDUItems>
  <cfgWirelessCommunicationModel Name='Wireless' AssemblyName='Wl.dll' ClassName='Wl' Version='3' DateCode='2026' />
</InstallerConfigXML>";

        /// <summary>
        /// Field initializers run before the constructor body, so these hold the directory and
        /// cultures from before the constructor changes them; Dispose puts them back.
        /// </summary>
        private readonly string m_previousDirectory = Directory.GetCurrentDirectory();
        private readonly CultureInfo m_previousCulture = CultureInfo.CurrentCulture;
        private readonly CultureInfo m_previousUICulture = CultureInfo.CurrentUICulture;

        public TestConfig(string xml)
        {
            // The "N" format gives 32 hex digits with no hyphens, so every fixture gets a fresh
            // folder and a leftover folder from an earlier run cannot collide with it.
            Folder = Path.Combine(Path.GetTempPath(), "InstallConfigTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            FilePath = Path.Combine(Folder, "InstallerConfig.xml");
            File.WriteAllText(FilePath, xml);
            // Making the folder current means any path resolved against the working directory
            // during a load lands in this test's folder.
            Directory.SetCurrentDirectory(Folder);
            // Under de-DE the decimal separator is a comma, so culture-dependent parsing of values
            // such as InstanceVersion '1.2' behaves differently than under an invariant culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        }

        public string Folder { get; }
        public string FilePath { get; }
        /// <summary>
        /// Tests fill this before calling Load; each Load wraps it in a new StringLookup, so
        /// entries added later are seen by later loads.
        /// </summary>
        public Dictionary<string, string> Strings { get; } = new Dictionary<string, string>();
        /// <summary>
        /// One LocalizationInfo serves every Load and is handed both to InstallerConfig and to its
        /// LaunchActionItemResolver, so both see the same language state.
        /// </summary>
        public LocalizationInfo Localization { get; } = new LocalizationInfo();
        public ConditionChecker Checker { get; } = new ConditionChecker();
        /// <summary>
        /// Each Load creates a new TextLogger over this same writer, so output from several loads
        /// accumulates here in order.
        /// </summary>
        public StringWriter Log { get; } = new StringWriter();

        /// <summary>Loads with the given command line; without one, names this config's file.</summary>
        public InstallerConfig Load(params string[] args)
        {
            // With params and no arguments, args is an empty array rather than null. A literal
            // null passed by a caller would throw here.
            if (args.Length == 0)
            {
                // For example, Load() becomes Load("-InstallerConfigFileName", FilePath). Any
                // given arguments are used unchanged, so a test can leave out the file name or
                // point at another file.
                args = new[] { "-InstallerConfigFileName", FilePath };
            }

            // The command line flows through three wrappers: options are parsed first, the config
            // file name is taken from them, and the file stream is opened from that name.
            InstallerConfigFileStream stream = new InstallerConfigFileStream(new InstallerConfigFileName(new InstallOptions(args)));
            // The Checker is the same instance on every call, so conditions set on it before Load
            // shape how the config is read.
            return new InstallerConfig(stream, new TextLogger(Log), Checker, new StringLookup(Strings), Localization,
                new LaunchActionItemResolver(Localization));
        }

        public void Dispose()
        {
            // The folder stops being current before it is deleted, because Windows refuses to
            // delete a directory that is the process's current directory.
            Directory.SetCurrentDirectory(m_previousDirectory);
            CultureInfo.CurrentCulture = m_previousCulture;
            CultureInfo.CurrentUICulture = m_previousUICulture;
            // The recursive flag also removes the config file and anything written into the folder
            // during the test.
            Directory.Delete(Folder, true);
        }
    }
}
