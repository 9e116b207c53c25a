/*
 * Deserializes an XML installer configuration stream and converts its sections into typed data
 * objects, such as product and installation info, languages, navigation pages, system conditions,
 * connections, PDU engines and PDU items, which the rest of the installer reads through
 * properties. The constructor does all the work in a fixed order. System condition items go to the
 * condition checker first, so that the If/NotIf expressions evaluated later by
 * ConditionallyInclude can use them. Path placeholders such as %InstallerRoot% are then filled in,
 * first from machine folders and later from product and installation values. UpdateLocStrings
 * re-runs the localized parts after a language change, and ValidationErrorMessage reports
 * configuration problems that are found without throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

using IXVEVO.CommonTools.CSI;
using IXVEVO.CommonTypes.CSI;
using IXVEVO.XMLSchemaObjects.CSI;

namespace IXVEVO.InstallConfig.CSI
{
    /// <summary>
    /// Builds the whole configuration in its constructor and keeps the deserialized XML object so
    /// that UpdateLocStrings can rebuild the localized members from it later.
    /// </summary>
    public class InstallerConfig : IInstallerConfig
    {
        /// <summary>
        /// Used as ProcessStartExpectedReturn for a ProcessStart action whose XML does not give
        /// ProcessStartExpectedReturn, so a missing value means the process is expected to return
        /// 0.
        /// </summary>
        private const int DefaultProcessStartExpectedReturn = 0;
        /// <summary>
        /// Placeholder replaced by GetPathSubstitutedString with the process's current directory,
        /// captured in PopulatePathSubstitutionData.
        /// </summary>
        private const string InstallerRootRef = "%InstallerRoot%";
        /// <summary>
        /// Placeholder replaced with the parent of the installer root, or with the root itself when
        /// the root has no parent.
        /// </summary>
        private const string InstallerRootParentRef = "%InstallerRootParent%";
        /// <summary>
        /// Placeholder replaced with Environment.SpecialFolder.ProgramFiles as resolved when
        /// PopulatePathSubstitutionData runs.
        /// </summary>
        private const string ProgramFilesRef = "%ProgramFiles%";
        /// <summary>
        /// Placeholder replaced with Environment.SpecialFolder.CommonApplicationData.
        /// </summary>
        private const string ProgramDataRef = "%ProgramData%";
        /// <summary>
        /// Placeholder replaced with InstallPathPrefix plus a backslash and the product InstanceID.
        /// GetPathSubstitutedString throws if this token is met before that path has been computed
        /// in PopulateInstallationInfo.
        /// </summary>
        private const string InstancePreloadPathRef = "%InstancePreloadPath%";
        /// <summary>
        /// The placeholders from here on are replaced with values read from the configuration
        /// itself: the product InstanceID or the argument strings stored on m_installationInfo.
        /// </summary>
        private const string PreloadExeStringRef = "%PreloadExeString%";
        private const string InstanceIdRef = "%InstanceID%";
        private const string ForcedUninstallArgsStringRef = "%ForcedUninstallArgsString%";
        private const string UninstallArgsStringRef = "%UninstallArgsString%";
        private const string WirelessArgsStringRef = "%WirelessReconfigArgsString%";
        private const string ConnectAnotherArgsStringRef = "%ConnectAnotherArgsString%";

        // Items that are required
        private readonly ILogger m_logger;
        /// <summary>
        /// Evaluates If/NotIf expressions for ConditionallyInclude. PopulateSystemConditionItems
        /// registers the XML's system condition items with it before any expression is evaluated.
        /// </summary>
        private readonly IXVEVO.InstallTools.CSI.IConditionChecker m_conditionChecker;
        /// <summary>
        /// Resolves localization keys to display text in GetLocStringIfAvailable. A null result
        /// falls back to the unlocalized default.
        /// </summary>
        private readonly IStringLookup m_stringLookup;
        /// <summary>
        /// Receives the supported language list and builds localized file names for launch items in
        /// ConstructLaunchItemFileName.
        /// </summary>
        private readonly ILocalizationInfo m_localizationInfo;
        /// <summary>
        /// Turns a configured launch action item into a URL. It is used both for product and
        /// post-install manager items and to decide whether a general launch item is a URL.
        /// </summary>
        private readonly ILaunchActionItemResolver m_launchActionResolver;

        /// <summary>
        /// Rebuilt from scratch by PopulateProductInfo on every call, so references callers took
        /// before UpdateLocStrings keep the old object.
        /// </summary>
        private ProductInformationData m_productInfo;
        private InstallationInfoData m_installationInfo;
        /// <summary>
        /// Stays null when the XML lists no supported languages.
        /// </summary>
        private List<HPLocalizationLanguageType> m_supportedLanguages;
        private List<NavigationPageItem> m_navPageItems;
        /// <summary>
        /// Also settable from outside through SystemConditionItems. The constructor only assigns it
        /// when the XML defines at least one condition item.
        /// </summary>
        private List<IXVEVO.InstallTools.CSI.SystemConditionItem> m_systemConditionItems;
        private SystemCheckConditionData m_systemCheckConditions;
        private List<ConnectionItem> m_connectionItems;
        private List<PDUEngineItem> m_pduEngineItems;
        private List<PDUItem> m_pduItems;
        private CommunicationObjectData m_communicationObjectInfo;
        /// <summary>
        /// The path fields below are filled by PopulatePathSubstitutionData once, before
        /// PopulateInstallationInfo first calls GetPathSubstitutedString, and are never refreshed
        /// afterwards.
        /// </summary>
        private string m_installerRootPath;
        private string m_installerRootParentPath;
        private string m_programFilesPath;
        private string m_programDataPath;
        /// <summary>
        /// Set inside PopulateInstallationInfo after the prefix strings have been substituted.
        /// Until then it is null, so a %InstancePreloadPath% token in those earlier fields makes
        /// substitution throw on the first build.
        /// </summary>
        private string m_instancePreloadPath;
        /// <summary>
        /// Set to true by PopulateConnectionItems when at least one connection item passes its
        /// If/NotIf conditions. ValidateNoConnectionsNoPrepareToInstallActions reads it.
        /// </summary>
        private bool ConnectionsDefined { get; set; }
        /// <summary>
        /// Set to true when any PDU has a non-empty PrepareToInstallActions array in the XML. The
        /// raw array length is what counts, even if every action is then excluded by its
        /// conditions.
        /// </summary>
        private bool PrepareToInstallActionsDefined { get; set; }
        /// <summary>
        /// Copied from the config file stream and turned into ValidationErrorMessage by
        /// ValidateCustomICFileName.
        /// </summary>
        private bool InvalidCustomICFileName { get; set; }
        /// <summary>
        /// Deserialized once in the constructor and kept for UpdateLocStrings, which re-reads it.
        /// </summary>
        private readonly InstallerConfigXML m_installerConfigXML;

        /// <summary>
        /// Throws if deserialization fails or if the product or installation section is missing.
        /// Invalid action definitions raise ApplicationException from the later populate calls. A
        /// missing connection setup or a bad custom file name does not throw; it is reported
        /// through ValidationErrorMessage.
        /// </summary>
        public InstallerConfig(InstallerConfigFileStream configFileStream, ILogger logger,
            IXVEVO.InstallTools.CSI.IConditionChecker conditionChecker,
            IStringLookup stringLookup, ILocalizationInfo localizationInfo, ILaunchActionItemResolver launchActionItemResolver)
        {
            try
            {
                // Assigned first so the catch block below can log any failure in the rest of this
                // block.
                m_logger = logger;
                Type objType = typeof(InstallerConfigXML);

                XmlSerializer xmlSerializer = new XmlSerializer(objType);
                // Only the log message depends on which name is set. The stream returned by
                // GetStream is what is actually deserialized.
                if (!string.IsNullOrEmpty(configFileStream.ICFileName.CustomFileName))
                {
                    m_logger.LogInfo("Using Custom Installer Config file: \"" +
                        configFileStream.ICFileName.CustomFileName + "\".", LogCat.InstallerConfigXMLSerialization);
                }
                else
                {
                    m_logger.LogInfo("Using Default Installer Config file: \"" +
                        configFileStream.ICFileName.DefaultFileName + "\".", LogCat.InstallerConfigXMLSerialization);
                }

                // The cast cannot fail for a successful Deserialize, because the serializer was
                // built for InstallerConfigXML. Malformed XML throws and ends in the catch below.
                m_installerConfigXML = (InstallerConfigXML) xmlSerializer.Deserialize(configFileStream.GetStream());
                // The remaining dependencies are stored after deserialization, so a
                // deserialization failure leaves them unassigned; the constructor throws in that
                // case anyway.
                InvalidCustomICFileName = configFileStream.InvalidCustomICFileName;
                m_conditionChecker = conditionChecker;
                m_stringLookup = stringLookup;
                m_localizationInfo = localizationInfo;
                m_launchActionResolver = launchActionItemResolver;
            }
            catch (Exception ex)
            {
                // Only the message text is kept: the new exception does not carry the original as
                // its inner exception, so its stack trace is not part of what propagates.
                m_logger.LogError("Exception caught in InstallerConfig constructor: " + ex.Message + ". ", LogCat.InstallerConfigXMLSerialization);
                Exception wrapperException = new Exception("InstallerConfig(): " + ex.Message);
                throw wrapperException;
            }

            // Must run before everything below, because ConditionallyInclude in the later populate
            // methods evaluates expressions against the conditions this call registers.
            PopulateSystemConditionItems(m_installerConfigXML);

            if (m_installerConfigXML.cfgProductInfo != null)
            {
                // PopulateProductInfo does no path substitution, so it can run before the path
                // data exists. Its If/NotIf checks on CoInstallerFinishEvent already rely on the
                // conditions registered above.
                PopulateProductInfo(m_installerConfigXML);
                // Fills the machine path placeholders only after the product section is known to
                // exist. Every later GetPathSubstitutedString call depends on these values.
                PopulatePathSubstitutionData();
            }
            else
            {
                m_logger.LogError("Product Information section missing in InstallerConfigXML object: ", 
                    LogCat.InstallerConfigXML);

                Exception wrapperException = new Exception("Product Information section missing in InstallerConfigXML object.");
                throw wrapperException;
            }

            // Runs before PopulateInstallationInfo, so the localization info already holds the
            // language list when the localized EULA and other content file names are built.
            PopulateSupportedLanguages(m_installerConfigXML);

            if (m_installerConfigXML.cfgInstallationInfo != null)
            {
                // PopulateInstallationInfo checks for a null section itself as well, which matters
                // when UpdateLocStrings calls it again.
                PopulateInstallationInfo(m_installerConfigXML);
            }
            else
            {
                m_logger.LogError("Installation Information section missing in InstallerConfigXML object: ", 
                    LogCat.InstallerConfigXML);

                Exception wrapperException = new Exception("Installation Information section missing in InstallerConfigXML object.");
                throw wrapperException;
            }

            PopulateNavPageItems(m_installerConfigXML);

            // The populate calls from here on each handle a missing section by leaving their
            // member unset; only the product and installation sections are mandatory.
            PopulateSystemCheckConditions(m_installerConfigXML);

            PopulateConnectionItems(m_installerConfigXML);

            // PDU engine items are not filtered by If/NotIf; every engine listed in the XML is
            // loaded.
            PopulatePDUEngineItems(m_installerConfigXML);

            PopulatePDUItems(m_installerConfigXML);

            PopulateWirelessCommunicationModelData(m_installerConfigXML);

            // Runs last because it reads ConnectionsDefined and PrepareToInstallActionsDefined,
            // which the connection and PDU populate calls above set.
            ValidateInstallerConfiguration();
        }

        public ProductInformationData ProductInfo
        {
            get
            {
                return m_productInfo;
            }
        }
        public InstallationInfoData InstallationInfo
        {
            get
            {
                return m_installationInfo;
            }
        }
        public List<HPLocalizationLanguageType> SupportedLanguages
        {
            get
            {
                return m_supportedLanguages;
            }
        }
        public List<NavigationPageItem> NavPageItems
        {
            get
            {
                return m_navPageItems;
            }
        }
        /// <summary>
        /// Exposed with a setter, unlike most members. Replacing the list here does not register
        /// the new items with the condition checker.
        /// </summary>
        public List<IXVEVO.InstallTools.CSI.SystemConditionItem> SystemConditionItems
        {
            get
            {
                return m_systemConditionItems;
            }
            set
            {
                m_systemConditionItems = value;
            }
        }
        /// <summary>
        /// Null unless the XML gives at least one non-empty block, supported or minimum-only group,
        /// or a caller sets it.
        /// </summary>
        public SystemCheckConditionData SystemCheckConditions
        {
            get
            {
                return m_systemCheckConditions;
            }
            set
            {
                m_systemCheckConditions = value;
            }
        }

        public List<ConnectionItem> ConnectionItems
        {
            get
            {
                return m_connectionItems;
            }
        }

        public List<PDUEngineItem> PDUEngineItems
        {
            get
            {
                return m_pduEngineItems;
            }
        }

        public List<PDUItem> PDUItems
        {
            get
            {
                return m_pduItems;
            }
        }

        public CommunicationObjectData CommunicationObjectInfo
        {
            get
            {
                return m_communicationObjectInfo;
            }
        }

        /// <summary>
        /// Null when the configuration passed both validation steps. Otherwise it holds the text or
        /// key produced by the first failing check.
        /// </summary>
        public string ValidationErrorMessage { get; private set; }

        /// <summary>
        /// Rebuilds product info, installation info, navigation pages and PDU items from the stored
        /// XML so that their localized strings reflect the current string lookup. Each of these
        /// members is replaced with a new object or list. Connections, PDU engines, languages and
        /// system conditions are left untouched.
        /// </summary>
        public void UpdateLocStrings()
        {
            m_logger.LogInfo("Refreshing Localized Strings.  Requires re-initializing some members of this class.", 
                LogCat.InstallerConfigXMLSerialization);
            PopulateProductInfo(m_installerConfigXML);
            // Re-substitutes all installation paths. By now m_instancePreloadPath holds the value
            // from the previous build, so %InstancePreloadPath% tokens resolve where they would
            // have thrown on the first build.
            PopulateInstallationInfo(m_installerConfigXML);
            PopulateNavPageItems(m_installerConfigXML);
            PopulatePDUItems(m_installerConfigXML);
        }

        /// <summary>
        /// Copies the product section into a new ProductInformationData. Optional boolean fields
        /// are only assigned when their Specified flag is set, so an unspecified flag keeps the
        /// type's default.
        /// </summary>
        private void PopulateProductInfo(InstallerConfigXML installerConfigXML)
        {
            m_productInfo = new ProductInformationData();
            m_logger.LogInfo("Title: " + installerConfigXML.cfgProductInfo.Title, LogCat.InstallerConfigXMLSerialization);
            m_logger.LogInfo("InstanceBuildName: " + installerConfigXML.cfgProductInfo.InstanceBuildName,
                LogCat.InstallerConfigXMLSerialization);
            m_logger.LogInfo("InstanceVersion: " + installerConfigXML.cfgProductInfo.InstanceVersion,
                LogCat.InstallerConfigXMLSerialization);
            m_logger.LogInfo("InstanceDateCode: " + installerConfigXML.cfgProductInfo.InstanceDateCode,
                LogCat.InstallerConfigXMLSerialization);

            m_productInfo.Title = installerConfigXML.cfgProductInfo.Title;
            // Uses TitleLoc as a lookup key and falls back to the plain Title when the key is
            // empty or the lookup returns null.
            m_productInfo.TitleLoc = GetLocStringIfAvailable(installerConfigXML.cfgProductInfo.TitleLoc,
                                     installerConfigXML.cfgProductInfo.Title);
            m_productInfo.InstanceBuildName = installerConfigXML.cfgProductInfo.InstanceBuildName;
            m_productInfo.InstanceID = installerConfigXML.cfgProductInfo.InstanceID;
            m_productInfo.ParentInstanceID = installerConfigXML.cfgProductInfo.ParentInstanceID;
            m_productInfo.InstanceVersion = installerConfigXML.cfgProductInfo.InstanceVersion;
            m_productInfo.InstanceDateCode = installerConfigXML.cfgProductInfo.InstanceDateCode;
            m_productInfo.ProgramGroupTitle = installerConfigXML.cfgProductInfo.ProgramGroupTitle;

            // XmlSerializer sets the *Specified flags only when the attribute was present. Without
            // the check, an absent attribute would overwrite the default with false.
            if (installerConfigXML.cfgProductInfo.ShowSkipPnPCheckboxSpecified)
            {
                m_productInfo.ShowSkipPnPCheckbox = installerConfigXML.cfgProductInfo.ShowSkipPnPCheckbox;
            }

            // Unlike its neighbours, this value is copied unconditionally, so an absent attribute
            // yields whatever the deserialized default is.
            m_productInfo.ShowUnReachableActionItems = installerConfigXML.cfgProductInfo.ShowUnReachableActionItems;

            // ShowEPrintText only has meaning when a connection item of WiredNetworkConnection
            // or WirelessNetworkConnection is defined.
            if (IsEPrintSupportedConnectionAvailable(installerConfigXML))
            {
                // The check above uses the raw XML connection list by name, before any If/NotIf
                // filtering, so a wired or wireless connection excluded by its conditions still
                // enables this flag.
                if (installerConfigXML.cfgProductInfo.ShowEPrintTextSpecified)
                {
                    m_productInfo.ShowEPrintText = installerConfigXML.cfgProductInfo.ShowEPrintText;
                }
            }

            if (installerConfigXML.cfgProductInfo.SupportsSmartInstallSpecified)
            {
                m_productInfo.SupportsSmartInstall = installerConfigXML.cfgProductInfo.SupportsSmartInstall;
            }

            // With an empty key, or a key the lookup cannot resolve, the comment string becomes
            // the empty string rather than null.
            m_productInfo.FinishScreenCommentString = GetLocStringIfAvailable(installerConfigXML.cfgProductInfo.FinishScreenCommentStringKey, "");

            if (installerConfigXML.cfgProductInfo.CoInstallerFinishEvent.IsNotNull())
            {
                // Takes the first event whose If/NotIf conditions pass and stops there. For
                // example, with three events where only the second and third pass, the second
                // one's value is used.
                foreach (cfgProductInfoFinishEventName evt in installerConfigXML.cfgProductInfo.CoInstallerFinishEvent)
                {
                    if (ConditionallyInclude(evt.If, evt.NotIf))
                    {
                        m_productInfo.CoInstallerFinishEventName = evt.Value;
                        m_logger.LogInfo("CoInstallerFinishEventName: " + m_productInfo.CoInstallerFinishEventName,
                            LogCat.InstallerConfigXMLSerialization);
                        break;
                    }
                }
            }

            if (installerConfigXML.cfgProductInfo.Models != null)
            {
                m_productInfo.ModelSeriesName = installerConfigXML.cfgProductInfo.Models.SeriesName;
                m_logger.LogInfo("XpUsbDeviceIdRegex: " + installerConfigXML.cfgProductInfo.Models.XPUSBDeviceIDRegex,
                    LogCat.InstallerConfigXMLSerialization);
                // An empty or missing pattern in the XML falls back to the built-in pattern below.
                // The result is compiled case-insensitively either way, so the product's Regex is
                // set whenever a Models section exists.
                string productXpUsbDeviceIdRegex = installerConfigXML.cfgProductInfo.Models.XPUSBDeviceIDRegex;

                if (string.IsNullOrEmpty(productXpUsbDeviceIdRegex))
                {
                    productXpUsbDeviceIdRegex = @"USBPRINT.*VELVITO.*CALMELIX";
                }

                m_logger.LogInfo("Setting XpUsbDeviceIdRegex to " + productXpUsbDeviceIdRegex,
                    LogCat.DetailedDebug);
                // An invalid pattern string from the XML makes the Regex constructor throw
                // ArgumentException, which propagates out of the constructor or out of
                // UpdateLocStrings.
                m_productInfo.XpUsbDeviceIdRegex = new Regex(productXpUsbDeviceIdRegex, RegexOptions.IgnoreCase);

                if (installerConfigXML.cfgProductInfo.Models.Model != null)
                {
                    // Models stays null unless at least one model is listed. Each listed model is
                    // copied as is, with no conditional filtering and no duplicate checks.
                    if (installerConfigXML.cfgProductInfo.Models.Model.Length > 0)
                    {
                        m_productInfo.Models = new List<ModelInfoData>();
                        foreach (cfgProductInfoModelsModel model in installerConfigXML.cfgProductInfo.Models.Model)
                        {
                            m_logger.LogInfo("DeviceModelName / UsbID: " + model.DeviceModelName + " / " + model.UsbID,
                                LogCat.InstallerConfigXMLSerialization);
                            ModelInfoData oneModel = new ModelInfoData();
                            oneModel.DeviceModelName = model.DeviceModelName;
                            oneModel.UsbID = model.UsbID;
                            oneModel.ParbID = model.ParbID;
                            oneModel.NumDevNodes = model.NumDevNodes;
                            m_productInfo.Models.Add(oneModel);
                        }
                    }
                }
            }

            // A missing ProductLaunchActionItems array becomes an empty list, never null, because
            // PopulateLaunchActionItemList maps null to an empty list.
            m_productInfo.ProductLaunchActionItems = PopulateLaunchActionItemList(
                installerConfigXML.cfgProductInfo.ProductLaunchActionItems);

            m_productInfo.AdditionalSWConfigFileName = installerConfigXML.cfgProductInfo.AdditionalSWConfigFileName;
            m_productInfo.Comments = installerConfigXML.cfgProductInfo.Comments;

            // Both branches assign, so a rebuild always sets this flag explicitly, false when the
            // XML leaves it out.
            if (installerConfigXML.cfgProductInfo.DocumentationOnlyInstallSpecified)
            {
                m_productInfo.DocumentationOnlyInstall = installerConfigXML.cfgProductInfo.DocumentationOnlyInstall;
            }
            else
            {
                m_productInfo.DocumentationOnlyInstall = false;
            }

            if (installerConfigXML.cfgProductInfo.SupportsPostInstallManagerSpecified)
            {
                m_productInfo.SupportsPostInstallManager = installerConfigXML.cfgProductInfo.SupportsPostInstallManager;
            }

            // The three post-install manager lists are always assigned: from the XML when the
            // section exists, otherwise as empty lists.
            if (installerConfigXML.cfgProductInfo.PostInstallManagerLaunchActionItems != null)
            {
                m_productInfo.PimAutomaticLaunchActionItems = PopulateLaunchActionItemList(installerConfigXML
                                                                .cfgProductInfo.PostInstallManagerLaunchActionItems
                                                                .AutomaticLaunchActionItems);
                m_productInfo.PimButtonLaunchActionItems = PopulateLaunchActionItemList(installerConfigXML
                                                           .cfgProductInfo.PostInstallManagerLaunchActionItems.ButtonLaunchActionItems);
                m_productInfo.PimCheckBoxLaunchActionItems = PopulateLaunchActionItemList(installerConfigXML
                                                             .cfgProductInfo.PostInstallManagerLaunchActionItems.CheckBoxLaunchActionItems);
            }
            else
            {
                m_productInfo.PimAutomaticLaunchActionItems = PopulateLaunchActionItemList(null);
                m_productInfo.PimButtonLaunchActionItems = PopulateLaunchActionItemList(null);
                m_productInfo.PimCheckBoxLaunchActionItems = PopulateLaunchActionItemList(null);
            }
        }

        /// <summary>
        /// Maps each configured item to a URL-type LaunchActionItem whose URL comes from the
        /// resolver. No If/NotIf or Enabled filtering happens here. A null array gives an empty
        /// list, so callers can iterate without a null check.
        /// </summary>
        private List<LaunchActionItem> PopulateLaunchActionItemList(cfgLaunchActionItem[] itemsArray)
        {
            return itemsArray != null 
                ? new List<LaunchActionItem>(itemsArray
                    .Select(cfgItem => new LaunchActionItem
                        {
                            ActionType = LaunchActionItemType.URL,
                            Name = cfgItem.Name,
                            URL = m_launchActionResolver.ResolveUrl(cfgItem)
                        }).ToArray())
                : new List<LaunchActionItem>();
        }

        /// <summary>
        /// Captures the working directory and two special folders once. Later changes to the
        /// current directory do not affect %InstallerRoot% substitution, but GetLaunchItemsList
        /// reads the current directory again for command items without a path.
        /// </summary>
        private void PopulatePathSubstitutionData()
        {
            m_installerRootPath = System.IO.Directory.GetCurrentDirectory();
            m_programFilesPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            m_programDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            // Directory.GetParent returns null for a root such as C:\, in which case the parent
            // placeholder resolves to the root itself.
            DirectoryInfo parent = System.IO.Directory.GetParent(m_installerRootPath);
            if (parent != null)
            {
                m_installerRootParentPath = parent.FullName;
            }
            else
            {
                m_installerRootParentPath = m_installerRootPath;
            }
        }

        /// <summary>
        /// Builds a new InstallationInfoData and substitutes placeholders in its path and argument
        /// strings in the order written. A placeholder that refers to another installation field
        /// sees that field's value at that moment. For example, %PreloadExeString% inside
        /// InstallPathPrefix is evaluated while PreloadExeString is still unset on the new object,
        /// and String.Replace with a null value removes the token.
        /// </summary>
        private void PopulateInstallationInfo(InstallerConfigXML installerConfigXML)
        {
            // Returns without changing m_installationInfo when the section is absent. The
            // constructor has already rejected that case on the first build.
            if (installerConfigXML.cfgInstallationInfo != null)
            {
                m_installationInfo = new InstallationInfoData();
                // GetPathSubstitutedString reads m_installationInfo for some placeholders. It has
                // just been replaced with a new, empty object, so those placeholders resolve
                // against the new object, not the previous build.
                m_installationInfo.InstallPathPrefix = GetPathSubstitutedString(installerConfigXML.cfgInstallationInfo.InstallPathPrefix);
                m_installationInfo.InstallDataPathPrefix = GetPathSubstitutedString(installerConfigXML.cfgInstallationInfo.InstallDataPathPrefix);
                m_installationInfo.InstallDataFileName = GetPathSubstitutedString(installerConfigXML.cfgInstallationInfo.InstallDataFileName);
                // Example: an InstallPathPrefix that resolves to C:\Apps and an InstanceID of ABC
                // give C:\Apps\ABC. The value is computed after the three substitutions above, so
                // they cannot use %InstancePreloadPath% on the first build.
                m_instancePreloadPath = m_installationInfo.InstallPathPrefix + @"\" + installerConfigXML.cfgProductInfo.InstanceID;
                m_installationInfo.RegKeyBase = installerConfigXML.cfgInstallationInfo.RegKeyBase;
                m_installationInfo.Manufacturer = installerConfigXML.cfgInstallationInfo.Manufacturer;
                // From here on, %InstancePreloadPath% can be used in these strings, since the path
                // was set just above.
                m_installationInfo.PreloadExeString = GetPathSubstitutedString(installerConfigXML.cfgInstallationInfo.PreloadExeString);
                m_installationInfo.UninstallArgsString = GetPathSubstitutedString(installerConfigXML.cfgInstallationInfo.UninstallArgsString);
                m_installationInfo.ForcedUninstallArgsString = GetPathSubstitutedString(installerConfigXML.cfgInstallationInfo.ForcedUninstallArgsString);
                m_installationInfo.WirelessReconfigArgsString = GetPathSubstitutedString(installerConfigXML.cfgInstallationInfo.WirelessReconfigArgsString);
                m_installationInfo.ConnectAnotherArgsString = GetPathSubstitutedString(installerConfigXML.cfgInstallationInfo.ConnectAnotherArgsString);
                m_installationInfo.InstallerEventName = installerConfigXML.cfgInstallationInfo.InstallerEventName;
                // The three timeouts below are copied only when specified, so unspecified ones
                // keep the InstallationInfoData defaults.
                m_installationInfo.ThreadTimeoutSeconds = installerConfigXML.cfgInstallationInfo.ThreadTimeoutSeconds;

                if (installerConfigXML.cfgInstallationInfo.PrepareToInstallThreadTimeoutSecondsSpecified)
                {
                    m_installationInfo.PrepareToInstallThreadTimeoutSeconds = installerConfigXML.cfgInstallationInfo.PrepareToInstallThreadTimeoutSeconds;
                }
                if (installerConfigXML.cfgInstallationInfo.PnPThreadTimeOutSecondsSpecified)
                {
                    m_installationInfo.PnPThreadTimeOutSeconds = installerConfigXML.cfgInstallationInfo.PnPThreadTimeOutSeconds;
                }
                if (installerConfigXML.cfgInstallationInfo.InstallThreadTimeoutSecondsSpecified)
                {
                    m_installationInfo.InstallThreadTimeoutSeconds = installerConfigXML.cfgInstallationInfo.InstallThreadTimeoutSeconds;
                }
                m_installationInfo.ShowCustomerFriendlyExceptionMessage = installerConfigXML.cfgInstallationInfo.ShowCustomerFriendlyExceptionMessage;

                // Initialize launch items to at least BLANK
                m_installationInfo.EulaLaunchItem = new LaunchActionItem();
                // A single space is not caught by string.IsNullOrEmpty, so an item without
                // localized content still has a non-empty FileName. The real name replaces it only
                // when the XML supplies a launch item.
                m_installationInfo.EulaLaunchItem.FileName = " ";

                m_installationInfo.FiViSpiInfoLaunchItem = new LaunchActionItem();
                m_installationInfo.FiViSpiInfoLaunchItem.FileName = " ";

                m_installationInfo.InternetInfoLaunchItem = new LaunchActionItem();
                m_installationInfo.InternetInfoLaunchItem.FileName = " ";

                // The EULA, FiViSpyInfo and InternetInfo blocks follow one pattern: when the
                // nested launch item exists, it becomes a File action whose FileName is built by
                // ConstructLaunchItemFileName. That name is null when no FileNameDefault is given.
                if (installerConfigXML.cfgInstallationInfo.LocalizedContent.IsNotNull())
                {
                    cfgLaunchActionItem cfgLaunchItem;

                    if (installerConfigXML.cfgInstallationInfo.LocalizedContent.EULA.IsNotNull())
                    {
                        if (installerConfigXML.cfgInstallationInfo.LocalizedContent.EULA.cfgLaunchActionItem
                            .IsNotNull())
                        {
                            cfgLaunchItem = installerConfigXML.cfgInstallationInfo
                                .LocalizedContent.EULA.cfgLaunchActionItem;
                            m_installationInfo.EulaLaunchItem.Name = cfgLaunchItem.Name;
                            m_installationInfo.EulaLaunchItem.ActionType = LaunchActionItemType.File;
                            // The constructed name replaces the single-space placeholder, even
                            // when the construction returns null.
                            m_installationInfo.EulaLaunchItem.FileName = ConstructLaunchItemFileName(
                                cfgLaunchItem);
                            m_logger.LogInfo("Using EULA Filename: " + m_installationInfo.EulaLaunchItem.FileName,
                                LogCat.InstallerConfigXMLSerialization);
                        }
                    }

                    if (installerConfigXML.cfgInstallationInfo.LocalizedContent.FiViSpyInfo.IsNotNull())
                    {
                        if (installerConfigXML.cfgInstallationInfo.LocalizedContent.FiViSpyInfo
                            .cfgLaunchActionItem.IsNotNull())
                        {
                            cfgLaunchItem = installerConfigXML.cfgInstallationInfo
                                .LocalizedContent.FiViSpyInfo.cfgLaunchActionItem;
                            m_installationInfo.FiViSpiInfoLaunchItem.Name = cfgLaunchItem.Name;
                            m_installationInfo.FiViSpiInfoLaunchItem.ActionType = LaunchActionItemType.File;
                            m_installationInfo.FiViSpiInfoLaunchItem.FileName = ConstructLaunchItemFileName(
                                cfgLaunchItem);
                            m_logger.LogInfo("Using FiViSpiInfo Filename: " + m_installationInfo.FiViSpiInfoLaunchItem.FileName,
                                LogCat.InstallerConfigXMLSerialization);
                        }
                    }

                    if (installerConfigXML.cfgInstallationInfo.LocalizedContent.InternetInfo.IsNotNull())
                    {
                        if (installerConfigXML.cfgInstallationInfo.LocalizedContent.InternetInfo.cfgLaunchActionItem
                            .IsNotNull())
                        {
                            cfgLaunchItem = installerConfigXML.cfgInstallationInfo
                                .LocalizedContent.InternetInfo.cfgLaunchActionItem;
                            m_installationInfo.InternetInfoLaunchItem.Name = cfgLaunchItem.Name;
                            m_installationInfo.InternetInfoLaunchItem.ActionType = LaunchActionItemType.File;
                            m_installationInfo.InternetInfoLaunchItem.FileName = ConstructLaunchItemFileName(
                                cfgLaunchItem);
                            m_logger.LogInfo("Using Internet Info Filename: " + m_installationInfo.InternetInfoLaunchItem.FileName,
                                LogCat.InstallerConfigXMLSerialization);
                        }
                    }
                }

                // HelpLaunchItems stays unassigned unless at least one help item exists.
                // GetLaunchItemsList may still return an empty list when every item is filtered
                // out or disabled.
                if (installerConfigXML.cfgInstallationInfo.HelpContent.IsNotNull())
                {
                    if (installerConfigXML.cfgInstallationInfo.HelpContent.HelpContentItems.IsNotNull())
                    {
                        if (installerConfigXML.cfgInstallationInfo.HelpContent.HelpContentItems.Length > 0)
                        {
                            m_installationInfo.HelpLaunchItems = GetLaunchItemsList(installerConfigXML
                                .cfgInstallationInfo.HelpContent.HelpContentItems);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the XML language enum into HPLocalizationLanguageType one entry at a time,
        /// keeping the XML order and any duplicates, and passes the list to the localization info.
        /// Nothing is assigned when the XML array is null or empty.
        /// </summary>
        private void PopulateSupportedLanguages(InstallerConfigXML installerConfigXML)
        {
            if (installerConfigXML.cfgSupportedLanguages != null)
            {
                if (installerConfigXML.cfgSupportedLanguages.Length > 0)
                {
                    m_supportedLanguages = new List<HPLocalizationLanguageType>();
                    foreach (cfgLocalizationLanguageType typeFromXml in installerConfigXML.cfgSupportedLanguages)
                    {
                        // A value is needed before the switch so the variable is definitely
                        // assigned. Each listed enum name maps to the language type of the same
                        // name.
                        HPLocalizationLanguageType langVal = HPLocalizationLanguageType.Arabic;
                        switch (typeFromXml.Name)
                        {
                            case cfgLocalizationLanguageTypeName.Arabic:
                                langVal = HPLocalizationLanguageType.Arabic;
                                break;

                            case cfgLocalizationLanguageTypeName.Bulgarian:
                                langVal = HPLocalizationLanguageType.Bulgarian;
                                break;

                            case cfgLocalizationLanguageTypeName.Catalan:
                                langVal = HPLocalizationLanguageType.Catalan;
                                break;

                            case cfgLocalizationLanguageTypeName.ChineseSimplified:
                                langVal = HPLocalizationLanguageType.ChineseSimplified;
                                break;

                            case cfgLocalizationLanguageTypeName.ChineseTraditional:
                                langVal = HPLocalizationLanguageType.ChineseTraditional;
                                break;

                            case cfgLocalizationLanguageTypeName.Croatian:
                                langVal = HPLocalizationLanguageType.Croatian;
                                break;

                            case cfgLocalizationLanguageTypeName.Czech:
                                langVal = HPLocalizationLanguageType.Czech;
                                break;

                            case cfgLocalizationLanguageTypeName.Danish:
                                langVal = HPLocalizationLanguageType.Danish;
                                break;

                            case cfgLocalizationLanguageTypeName.Dutch:
                                langVal = HPLocalizationLanguageType.Dutch;
                                break;

                            case cfgLocalizationLanguageTypeName.English:
                                langVal = HPLocalizationLanguageType.English;
                                break;

                            case cfgLocalizationLanguageTypeName.Estonian:
                                langVal = HPLocalizationLanguageType.Estonian;
                                break;

                            case cfgLocalizationLanguageTypeName.Finnish:
                                langVal = HPLocalizationLanguageType.Finnish;
                                break;

                            case cfgLocalizationLanguageTypeName.French:
                                langVal = HPLocalizationLanguageType.French;
                                break;

                            case cfgLocalizationLanguageTypeName.German:
                                langVal = HPLocalizationLanguageType.German;
                                break;

                            case cfgLocalizationLanguageTypeName.Greek:
                                langVal = HPLocalizationLanguageType.Greek;
                                break;

                            case cfgLocalizationLanguageTypeName.Hebrew:
                                langVal = HPLocalizationLanguageType.Hebrew;
                                break;

                            case cfgLocalizationLanguageTypeName.Hungarian:
                                langVal = HPLocalizationLanguageType.Hungarian;
                                break;

                            case cfgLocalizationLanguageTypeName.Indonesian:
                                langVal = HPLocalizationLanguageType.Indonesian;
                                break;

                            case cfgLocalizationLanguageTypeName.Italian:
                                langVal = HPLocalizationLanguageType.Italian;
                                break;

                            case cfgLocalizationLanguageTypeName.Japanese:
                                langVal = HPLocalizationLanguageType.Japanese;
                                break;

                            case cfgLocalizationLanguageTypeName.Kazakh:
                                langVal = HPLocalizationLanguageType.Kazakh;
                                break;

                            case cfgLocalizationLanguageTypeName.Korean:
                                langVal = HPLocalizationLanguageType.Korean;
                                break;

                            case cfgLocalizationLanguageTypeName.Latvian:
                                langVal = HPLocalizationLanguageType.Latvian;
                                break;

                            case cfgLocalizationLanguageTypeName.Lithuanian:
                                langVal = HPLocalizationLanguageType.Lithuanian;
                                break;

                            case cfgLocalizationLanguageTypeName.Norwegian:
                                langVal = HPLocalizationLanguageType.Norwegian;
                                break;

                            case cfgLocalizationLanguageTypeName.Polish:
                                langVal = HPLocalizationLanguageType.Polish;
                                break;

                            case cfgLocalizationLanguageTypeName.Portuguese:
                                langVal = HPLocalizationLanguageType.Portuguese;
                                break;

                            case cfgLocalizationLanguageTypeName.Romanian:
                                langVal = HPLocalizationLanguageType.Romanian;
                                break;

                            case cfgLocalizationLanguageTypeName.Russian:
                                langVal = HPLocalizationLanguageType.Russian;
                                break;

                            case cfgLocalizationLanguageTypeName.Serbian:
                                langVal = HPLocalizationLanguageType.Serbian;
                                break;

                            case cfgLocalizationLanguageTypeName.Slovak:
                                langVal = HPLocalizationLanguageType.Slovak;
                                break;

                            case cfgLocalizationLanguageTypeName.Slovenian:
                                langVal = HPLocalizationLanguageType.Slovenian;
                                break;

                            case cfgLocalizationLanguageTypeName.Spanish:
                                langVal = HPLocalizationLanguageType.Spanish;
                                break;

                            case cfgLocalizationLanguageTypeName.Swedish:
                                langVal = HPLocalizationLanguageType.Swedish;
                                break;

                            case cfgLocalizationLanguageTypeName.Thai:
                                langVal = HPLocalizationLanguageType.Thai;
                                break;

                            case cfgLocalizationLanguageTypeName.Turkish:
                                langVal = HPLocalizationLanguageType.Turkish;
                                break;

                            case cfgLocalizationLanguageTypeName.Ukrainian:
                                langVal = HPLocalizationLanguageType.Ukrainian;
                                break;

                            case cfgLocalizationLanguageTypeName.Vietnamese:
                                langVal = HPLocalizationLanguageType.Vietnamese;
                                break;
                        } // switch

                        m_supportedLanguages.Add(langVal);
                    } // foreach

                    // The same list instance is shared with the localization info, so later
                    // changes made through either reference are seen by both.
                    m_localizationInfo.SupportedLanguages = m_supportedLanguages;
                }
            }
        }

        /// <summary>
        /// Rebuilds the navigation page list from the XML. A page is kept only when its If/NotIf
        /// conditions pass and it ends up with at least one launch item. Pages with no usable items
        /// are dropped without a log line. When the XML array is null or empty, m_navPageItems
        /// keeps its previous value.
        /// </summary>
        private void PopulateNavPageItems(InstallerConfigXML installerConfigXML)
        {
            if (installerConfigXML.cfgNavPageItems != null)
            {
                if (installerConfigXML.cfgNavPageItems.Length > 0)
                {
                    m_navPageItems = new List<NavigationPageItem>();
                    foreach (cfgNavPageItem cfgNavPage in installerConfigXML.cfgNavPageItems)
                    {
                        if (ConditionallyInclude(cfgNavPage.If, cfgNavPage.NotIf))
                        {
                            NavigationPageItem navPage = new NavigationPageItem();
                            navPage.Name = cfgNavPage.Name;
                            // Resolved now against the current string lookup, which is why
                            // UpdateLocStrings calls this method again.
                            navPage.NameLoc = GetLocStringIfAvailable(cfgNavPage.NameLoc, cfgNavPage.Name);
                            if (cfgNavPage.cfgLaunchActionItem != null)
                            {
                                if (cfgNavPage.cfgLaunchActionItem.Length > 0)
                                {
                                    navPage.LaunchItems = GetLaunchItemsList(cfgNavPage.cfgLaunchActionItem);
                                }
                            }

                            // LaunchItems is only assigned when the XML has at least one item, so
                            // a page without items, or whose items were all filtered out, fails
                            // here and is not added.
                            if (navPage.LaunchItems.IsNotNull())
                            {
                                if (navPage.LaunchItems.Count > 0)
                                {
                                    m_navPageItems.Add(navPage);
                                    m_logger.LogInfo(" Navigation Page: " + cfgNavPage.Name, LogCat.InstallerConfigXMLSerialization);
                                    foreach (LaunchActionItem item in navPage.LaunchItems)
                                    {
                                        // Builds one log line per launch item. File and URL items
                                        // log their target, and any other action type is treated
                                        // as a command and logs its command, path and options.
                                        StringBuilder logString = new StringBuilder("  }}}  ");
                                        logString.Append(item.Name).Append(": ");
                                        if (item.ActionType.Equals(LaunchActionItemType.File))
                                        {
                                            logString.Append("File: ");
                                            if (string.IsNullOrEmpty(item.FileName))
                                            {
                                                logString.Append("NULL OR EMPTY FILE ITEM.  THIS IS A BAD THING.");
                                            }
                                            else
                                            {
                                                logString.Append(item.FileName);
                                            }
                                        }
                                        else if (item.ActionType.Equals(LaunchActionItemType.URL))
                                        {
                                            logString.Append("URL: ");
                                            if (string.IsNullOrEmpty(item.URL))
                                            {
                                                logString.Append("NULL OR EMPTY URL ITEM.  THIS IS A BAD THING.");
                                            }
                                            else
                                            {
                                                logString.Append(item.URL);
                                            }
                                        }
                                        else
                                        {
                                            logString.Append("Command: ");
                                            if (string.IsNullOrEmpty(item.Command))
                                            {
                                                logString.Append("NULL OR EMPTY Command ITEM.  THIS IS A BAD THING.");
                                            }
                                            else
                                            {
                                                logString.Append(item.Command).Append(", CommandPath = ").Append(item.CommandPath);
                                                if (!string.IsNullOrEmpty(item.CommandOptions))
                                                {
                                                    logString.Append(", CommandOptions = ").Append(item.CommandOptions);
                                                }
                                            }
                                        }
                                        m_logger.LogInfo(logString.ToString(), LogCat.InstallerConfigXML);
                                    }
                                }
                            }
                        }
                        else
                        {
                            m_logger.LogInfo("Conditional NavPageItem " + cfgNavPage.Name + " not included in InstallConfig.", LogCat.InstallerConfigXMLSerialization);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts each XML condition item into a SystemConditionItem and registers the list with
        /// the condition checker. Each Specified flag maps to either the value or null, so "not
        /// specified" can be told apart from a zero value. The list and the registration are
        /// skipped when the XML has no items.
        /// </summary>
        private void PopulateSystemConditionItems(InstallerConfigXML installerConfigXML)
        {
            if (installerConfigXML.cfgSystemConditionItems != null)
            {
                if (installerConfigXML.cfgSystemConditionItems.cfgSystemConditionItem != null)
                {
                    if (installerConfigXML.cfgSystemConditionItems.cfgSystemConditionItem.Length > 0)
                    {
                        m_systemConditionItems = new List<IXVEVO.InstallTools.CSI.SystemConditionItem>();
                        foreach (cfgSystemConditionItem item in installerConfigXML.
                                 cfgSystemConditionItems.cfgSystemConditionItem)
                        {
                            IXVEVO.InstallTools.CSI.SystemConditionItem hpItem
                                = new IXVEVO.InstallTools.CSI.SystemConditionItem();

                            hpItem.Name = item.Name;
                            // The same pattern repeats for each OS field below: the value when the
                            // XML attribute was present, otherwise null.
                            if (item.CurrentOSPlatformSpecified)
                            {
                                hpItem.CurrentOSPlatform = item.CurrentOSPlatform;
                            }
                            else
                            {
                                hpItem.CurrentOSPlatform = null;
                            }

                            if (item.CurrentOSVersionMajorSpecified)
                            {
                                hpItem.CurrentOSVersionMajor = item.CurrentOSVersionMajor;
                            }
                            else
                            {
                                hpItem.CurrentOSVersionMajor = null;
                            }

                            if (item.CurrentOSVersionMinorSpecified)
                            {
                                hpItem.CurrentOSVersionMinor = item.CurrentOSVersionMinor;
                            }
                            else
                            {
                                hpItem.CurrentOSVersionMinor = null;
                            }

                            if (item.CurrentOSVersionSuiteMaskSpecified)
                            {
                                hpItem.CurrentOSVersionSuiteMask = item.CurrentOSVersionSuiteMask;
                            }
                            else
                            {
                                hpItem.CurrentOSVersionSuiteMask = null;
                            }

                            if (item.CurrentOSVersionProductTypeSpecified)
                            {
                                hpItem.CurrentOSVersionProductType = item.CurrentOSVersionProductType;
                            }
                            else
                            {
                                hpItem.CurrentOSVersionProductType = null;
                            }

                            if (item.CurrentOSVersionServicePackSpecified)
                            {
                                hpItem.CurrentOSVersionServicePack = item.CurrentOSVersionServicePack;
                            }
                            else
                            {
                                hpItem.CurrentOSVersionServicePack = null;
                            }

                            if (item.MinOSVersionMajorSpecified)
                            {
                                hpItem.MinOSVersionMajor = item.MinOSVersionMajor;
                            }
                            else
                            {
                                hpItem.MinOSVersionMajor = null;
                            }

                            if (item.MinOSVersionMinorSpecified)
                            {
                                hpItem.MinOSVersionMinor = item.MinOSVersionMinor;
                            }
                            else
                            {
                                hpItem.MinOSVersionMinor = null;
                            }

                            if (item.MinOSVersionProductTypeSpecified)
                            {
                                hpItem.MinOSVersionProductType = item.MinOSVersionProductType;
                            }
                            else
                            {
                                hpItem.MinOSVersionProductType = null;
                            }

                            if (item.MinOSVersionServicePackSpecified)
                            {
                                hpItem.MinOSVersionServicePack = item.MinOSVersionServicePack;
                            }
                            else
                            {
                                hpItem.MinOSVersionServicePack = null;
                            }

                            if (item.CurrentArchitecture.IsNotNull())
                            {
                                // The match ignores case. For example, "64bit" becomes Sys64Bit,
                                // and any other text, including an empty string, becomes
                                // Sys32or64Bit.
                                switch (item.CurrentArchitecture.ToUpperInvariant())
                                {
                                    case "32BIT":
                                        hpItem.CurrentArchitecture = SystemArchitectureType.Sys32Bit;
                                        break;
                                    case "64BIT":
                                        hpItem.CurrentArchitecture = SystemArchitectureType.Sys64Bit;
                                        break;
                                    default:
                                        hpItem.CurrentArchitecture = SystemArchitectureType.Sys32or64Bit;
                                        break;
                                }
                            }

                            // GetLocalizationLanguage throws for a name it does not know. The
                            // exception is caught here, so one bad language logs a warning, leaves
                            // CurrentLanguage unset, and does not stop the other conditions from
                            // loading.
                            if (item.CurrentLanguage.IsNotNull())
                            {
                                try
                                {
                                    HPLocalizationLanguageType hpLang = GetLocalizationLanguage(item.CurrentLanguage);
                                    hpItem.CurrentLanguage = hpLang;
                                }
                                catch (Exception tossed)
                                {
                                    m_logger.LogWarning("Illegal Language (" + item.CurrentLanguage +
                                        "detected in Condition " + item.Name + " - Details: " + tossed.Message,
                                        LogCat.InstallerConfigXML);
                                }
                            }

                            if (item.MinRAMSpecified)
                            {
                                hpItem.MinRAM = item.MinRAM;
                            }
                            else
                            {
                                hpItem.MinRAM = null;
                            }

                            if (item.MinDiskSpaceSpecified)
                            {
                                hpItem.MinDiskSpace = item.MinDiskSpace;
                            }
                            else
                            {
                                hpItem.MinDiskSpace = null;
                            }

                            // A minimum screen resolution is set only when both X and Y are
                            // specified. One dimension alone is ignored.
                            if (item.MinScreenResXSpecified)
                            {
                                if (item.MinScreenResYSpecified)
                                {
                                    hpItem.MinScreenRes = new IntPair();
                                    hpItem.MinScreenRes.First = item.MinScreenResX;
                                    hpItem.MinScreenRes.Second = item.MinScreenResY;
                                }
                            }

                            m_systemConditionItems.Add(hpItem);
                        } // foreach

                        // This call is what lets later If/NotIf expressions refer to these
                        // conditions. It runs once per construction and is not repeated by
                        // UpdateLocStrings.
                        m_conditionChecker.AddConditions(m_systemConditionItems);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a language name to HPLocalizationLanguageType ignoring case, for example "german"
        /// or "GERMAN" to German. Any other name throws, and a null string throws on
        /// ToUpperInvariant.
        /// </summary>
        private HPLocalizationLanguageType GetLocalizationLanguage(string langString)
        {
            HPLocalizationLanguageType langVal;

            switch (langString.ToUpperInvariant())
            {
                case "ARABIC":
                    langVal = HPLocalizationLanguageType.Arabic;
                    break;

                case "BULGARIAN":
                    langVal = HPLocalizationLanguageType.Bulgarian;
                    break;

                case "CATALAN":
                    langVal = HPLocalizationLanguageType.Catalan;
                    break;

                case "CHINESESIMPLIFIED":
                    langVal = HPLocalizationLanguageType.ChineseSimplified;
                    break;

                case "CHINESETRADITIONAL":
                    langVal = HPLocalizationLanguageType.ChineseTraditional;
                    break;

                case "CROATIAN":
                    langVal = HPLocalizationLanguageType.Croatian;
                    break;

                case "CZECH":
                    langVal = HPLocalizationLanguageType.Czech;
                    break;

                case "DANISH":
                    langVal = HPLocalizationLanguageType.Danish;
                    break;

                case "DUTCH":
                    langVal = HPLocalizationLanguageType.Dutch;
                    break;

                case "ENGLISH":
                    langVal = HPLocalizationLanguageType.English;
                    break;

                case "ESTONIAN":
                    langVal = HPLocalizationLanguageType.Estonian;
                    break;

                case "FINNISH":
                    langVal = HPLocalizationLanguageType.Finnish;
                    break;

                case "FRENCH":
                    langVal = HPLocalizationLanguageType.French;
                    break;

                case "GERMAN":
                    langVal = HPLocalizationLanguageType.German;
                    break;

                case "GREEK":
                    langVal = HPLocalizationLanguageType.Greek;
                    break;

                case "HEBREW":
                    langVal = HPLocalizationLanguageType.Hebrew;
                    break;

                case "HUNGARIAN":
                    langVal = HPLocalizationLanguageType.Hungarian;
                    break;

                case "INDONESIAN":
                    langVal = HPLocalizationLanguageType.Indonesian;
                    break;

                case "ITALIAN":
                    langVal = HPLocalizationLanguageType.Italian;
                    break;

                case "JAPANESE":
                    langVal = HPLocalizationLanguageType.Japanese;
                    break;

                case "KAZAKH":
                    langVal = HPLocalizationLanguageType.Kazakh;
                    break;

                case "KOREAN":
                    langVal = HPLocalizationLanguageType.Korean;
                    break;

                case "LATVIAN":
                    langVal = HPLocalizationLanguageType.Latvian;
                    break;

                case "LITHUANIAN":
                    langVal = HPLocalizationLanguageType.Lithuanian;
                    break;

                case "NORWEGIAN":
                    langVal = HPLocalizationLanguageType.Norwegian;
                    break;

                case "POLISH":
                    langVal = HPLocalizationLanguageType.Polish;
                    break;

                case "PORTUGUESE":
                    langVal = HPLocalizationLanguageType.Portuguese;
                    break;

                case "ROMANIAN":
                    langVal = HPLocalizationLanguageType.Romanian;
                    break;

                case "RUSSIAN":
                    langVal = HPLocalizationLanguageType.Russian;
                    break;

                case "SERBIAN":
                    langVal = HPLocalizationLanguageType.Serbian;
                    break;

                case "SLOVAK":
                    langVal = HPLocalizationLanguageType.Slovak;
                    break;

                case "SLOVENIAN":
                    langVal = HPLocalizationLanguageType.Slovenian;
                    break;

                case "SPANISH":
                    langVal = HPLocalizationLanguageType.Spanish;
                    break;

                case "SWEDISH":
                    langVal = HPLocalizationLanguageType.Swedish;
                    break;

                case "THAI":
                    langVal = HPLocalizationLanguageType.Thai;
                    break;

                case "TURKISH":
                    langVal = HPLocalizationLanguageType.Turkish;
                    break;

                case "UKRAINIAN":
                    langVal = HPLocalizationLanguageType.Ukrainian;
                    break;

                case "VIETNAMESE":
                    langVal = HPLocalizationLanguageType.Vietnamese;
                    break;

                // The exception carries no language name. The caller in
                // PopulateSystemConditionItems adds it to its warning.
                default:
                    Exception wrapperException = new Exception("Illegal language specified in XML file.");
                    throw wrapperException;
            }

            return langVal;
        }

        /// <summary>
        /// Copies the block, supported and minimum-only condition groups into
        /// SystemCheckConditionData. The data object is created lazily, only when at least one
        /// group has entries. Each non-empty group replaces the matching list, and empty or missing
        /// groups leave the existing value alone.
        /// </summary>
        private void PopulateSystemCheckConditions(InstallerConfigXML installerConfigXML)
        {
            if (installerConfigXML.cfgSystemCheckConditions.IsNotNull())
            {
                if (installerConfigXML.cfgSystemCheckConditions.BlockConditions.IsNotNull())
                {
                    if (installerConfigXML.cfgSystemCheckConditions.BlockConditions.Length > 0)
                    {
                        // Reuses an object assigned earlier through the public setter instead of
                        // replacing it.
                        if (m_systemCheckConditions == null)
                        {
                            m_systemCheckConditions = new SystemCheckConditionData();
                        }

                        List<SystemCheckConditionItem> systemCheckConditionItems = new List<SystemCheckConditionItem>();
                        foreach (cfgSystemCheckConditionsCondition block in installerConfigXML.cfgSystemCheckConditions.BlockConditions)
                        {
                            SystemCheckConditionItem condition = new SystemCheckConditionItem();
                            condition.Name = block.Name;
                            // ErrorMessage receives the raw ErrorMessageLoc value from the XML. No
                            // string lookup happens here.
                            condition.ErrorMessage = block.ErrorMessageLoc;
                            systemCheckConditionItems.Add(condition);
                        }

                        m_systemCheckConditions.BlockCondtions = systemCheckConditionItems;
                    }
                }

                if (installerConfigXML.cfgSystemCheckConditions.SupportedConditions.IsNotNull())
                {
                    if (installerConfigXML.cfgSystemCheckConditions.SupportedConditions.Length > 0)
                    {
                        if (m_systemCheckConditions == null)
                        {
                            m_systemCheckConditions = new SystemCheckConditionData();
                        }

                        List<SystemCheckConditionItem> systemCheckConditionItems = new List<SystemCheckConditionItem>();
                        foreach (cfgSystemCheckConditionsCondition1 supported in installerConfigXML.cfgSystemCheckConditions.SupportedConditions)
                        {
                            SystemCheckConditionItem condition = new SystemCheckConditionItem();
                            condition.Name = supported.Name;
                            condition.ErrorMessage = supported.ErrorMessageLoc;
                            systemCheckConditionItems.Add(condition);
                        }

                        m_systemCheckConditions.SupportedConditions = systemCheckConditionItems;
                    }
                }

                if (installerConfigXML.cfgSystemCheckConditions.MinimumOnlyConditions.IsNotNull())
                {
                    if (installerConfigXML.cfgSystemCheckConditions.MinimumOnlyConditions.Length > 0)
                    {
                        if (m_systemCheckConditions == null)
                        {
                            m_systemCheckConditions = new SystemCheckConditionData();
                        }

                        List<SystemCheckConditionItem> systemCheckConditionItems = new List<SystemCheckConditionItem>();
                        foreach (cfgSystemCheckConditionsCondition2 minimumOnly in installerConfigXML.cfgSystemCheckConditions.MinimumOnlyConditions)
                        {
                            SystemCheckConditionItem condition = new SystemCheckConditionItem();
                            condition.Name = minimumOnly.Name;
                            condition.ErrorMessage = minimumOnly.ErrorMessageLoc;
                            systemCheckConditionItems.Add(condition);
                        }

                        m_systemCheckConditions.MinimumOnlyConditions = systemCheckConditionItems;
                    }
                }
            }
        }
        
        /// <summary>
        /// Builds the list of connections whose If/NotIf conditions pass and sets
        /// ConnectionsDefined when at least one is kept. An empty list results when every item is
        /// excluded, while a null or empty XML array leaves m_connectionItems null.
        /// </summary>
        private void PopulateConnectionItems(InstallerConfigXML installerConfigXML)
        {
            if (installerConfigXML.cfgConnectionItems != null)
            {
                if (installerConfigXML.cfgConnectionItems.Length > 0)
                {
                    m_connectionItems = new List<ConnectionItem>();
                    foreach (cfgConnectionItem item in installerConfigXML.cfgConnectionItems)
                    {
                        if (ConditionallyInclude(item.If, item.NotIf))
                        {
                            ConnectionItem cI = new ConnectionItem();
                            m_logger.LogInfo("Connection supported: " + item.Name, LogCat.InstallerConfigXMLSerialization);
                            cI.Name = item.Name;
                            // NameLoc is copied as given, with no string lookup, unlike PDU and
                            // navigation names.
                            cI.NameLoc = item.NameLoc;
                            cI.AssemblyName = item.AssemblyName;
                            cI.ClassName = item.ClassName;
                            cI.Version = item.Version;
                            cI.DateCode = item.DateCode;
                            // Only USB, WiredNetwork and WirelessNetwork are mapped. Any other XML
                            // value leaves ConnectionType at the default value of its type.
                            switch (item.ConnectionType.cfgDeviceConnectionType)
                            {
                                case cfgDeviceConnectionType.USB:
                                    cI.ConnectionType = DeviceConnectionType.USB;
                                    break;

                                case cfgDeviceConnectionType.WiredNetwork:
                                    cI.ConnectionType = DeviceConnectionType.WiredNetworking;
                                    break;

                                case cfgDeviceConnectionType.WirelessNetwork:
                                    cI.ConnectionType = DeviceConnectionType.WirelessNetworking;
                                    break;
                            }

                            cI.IsDefaultConnection = item.IsDefaultConnection;
                            m_connectionItems.Add(cI);
                            ConnectionsDefined = true;
                        }
                        else
                        {
                            m_logger.LogInfo("Conditional Connection " + item.Name + " not included in InstallConfig.", LogCat.InstallerConfigXMLSerialization);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies each PDU engine definition without conditional filtering and parses its type id
        /// as a GUID.
        /// </summary>
        private void PopulatePDUEngineItems(InstallerConfigXML installerConfigXML)
        {
            if (installerConfigXML.cfgPDUEngineItems != null)
            {
                if (installerConfigXML.cfgPDUEngineItems.Length > 0)
                {
                    m_pduEngineItems = new List<PDUEngineItem>();
                    foreach (cfgPDUEngineItem item in installerConfigXML.cfgPDUEngineItems)
                    {
                        PDUEngineItem pduEngineItem = new PDUEngineItem();
                        m_logger.LogInfo("PDU Engine supported: " + item.Name, LogCat.InstallerConfigXMLSerialization);
                        pduEngineItem.Name = item.Name;
                        pduEngineItem.AssemblyName = item.AssemblyName;
                        pduEngineItem.ClassName = item.ClassName;
                        pduEngineItem.Version = item.Version;
                        pduEngineItem.DateCode = item.DateCode;
                        // The Guid constructor throws FormatException for a malformed id and
                        // ArgumentNullException for a missing one. Either propagates out of the
                        // InstallerConfig constructor.
                        pduEngineItem.PDUTypeID = new Guid(item.PDUTypeID);
                        m_pduEngineItems.Add(pduEngineItem);
                    }
                }
            }
        }
        
        /// <summary>
        /// Unlike the other list builders, this one assigns a new list whenever the XML array
        /// exists, even an empty one, so PDUItems is empty rather than null in that case. It is
        /// re-run by UpdateLocStrings, so each PDU's localized name is refreshed.
        /// </summary>
        private void PopulatePDUItems(InstallerConfigXML installerConfigXML)
        {
            if (installerConfigXML.cfgPDUItems != null)
            {
                m_pduItems = new List<PDUItem>();
                if (installerConfigXML.cfgPDUItems.Length > 0)
                {
                    foreach (cfgPDUItem item in installerConfigXML.cfgPDUItems)
                    {
                        if (ConditionallyInclude(item.If, item.NotIf))
                        {
                            PDUItem pduItem = new PDUItem();
                            m_logger.LogInfo("PDU supported: " + item.Name, LogCat.InstallerConfigXMLSerialization);
                            pduItem.Name = item.Name;
                            // The raw key is kept as LocalizationKey next to the resolved NameLoc,
                            // so the name can be looked up again later.
                            pduItem.LocalizationKey = item.NameLoc;
                            pduItem.NameLoc = GetLocStringIfAvailable(item.NameLoc, item.Name);
                            pduItem.AssemblyName = item.AssemblyName;
                            pduItem.ClassName = item.ClassName;
                            pduItem.Version = item.Version;
                            pduItem.DateCode = item.DateCode;
                            // Both ids must be well-formed GUID strings. A malformed value throws
                            // FormatException out of the constructor or out of UpdateLocStrings.
                            pduItem.PDUID = new Guid(item.PDUID);
                            pduItem.PDUTypeID = new Guid(item.PDUTypeID);
                            pduItem.IsCustomerVisibleAtInstall = item.IsCustomerVisibleAtInstall;
                            pduItem.IsCustomerVisiblePostInstall = item.IsCustomerVisiblePostInstall;
                            pduItem.IsCritical = item.IsCritical;
                            pduItem.IsSelected = item.IsSelectedByDefault;
                            pduItem.IsIndividuallySelectable = item.IsIndividuallySelectable;
                            if (item.IsInternetComponentSpecified)
                            {
                                pduItem.IsInternetComponent = item.IsInternetComponent;
                            }
                            // PDUDataPath may use any placeholder, including the
                            // installation-derived ones, because installation info is populated
                            // before this method runs.
                            pduItem.PDUDataPath = GetPathSubstitutedString(item.PDUDataPath);
                            pduItem.IsToolbar = item.IsToolbar;

                            // Installable elements are parsed only when the nested element exists.
                            // Their action parsing can throw ApplicationException for an action
                            // definition missing its command.
                            if (item.PDUElements.IsNotNull())
                            {
                                if (item.PDUElements.cfgInstallablePDUElements.IsNotNull())
                                {
                                    InstallablePDUElements elements = GetPopulatedInstallablePDUElements(
                                                                      item.PDUElements.cfgInstallablePDUElements);
                                    pduItem.PDUElements = elements;
                                }
                            }
                            if (item.cfgPDUDependencies.IsNotNull())
                            {
                                if (item.cfgPDUDependencies.Length > 0)
                                {
                                    // Null and empty dependency names are dropped. Duplicates are
                                    // kept in XML order.
                                    pduItem.DependentUponPDU = GetPDUDependencies(item.cfgPDUDependencies);
                                }
                            }

                            m_pduItems.Add(pduItem);
                        }
                        else
                        {
                            m_logger.LogInfo("                     Conditional PDUItem " + item.Name + " not included in InstallerConfig.", LogCat.InstallerConfigXMLSerialization);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the wireless communication model descriptor when present and otherwise leaves
        /// CommunicationObjectInfo null.
        /// </summary>
        private void PopulateWirelessCommunicationModelData(InstallerConfigXML installerConfigXML)
        {
            if (installerConfigXML.cfgWirelessCommunicationModel != null)
            {
                CommunicationObjectData item = new CommunicationObjectData();

                item.AssemblyName = installerConfigXML.cfgWirelessCommunicationModel.AssemblyName;
                item.ClassName = installerConfigXML.cfgWirelessCommunicationModel.ClassName;
                item.DateCode = installerConfigXML.cfgWirelessCommunicationModel.DateCode;
                item.Name = installerConfigXML.cfgWirelessCommunicationModel.Name;
                item.Version = installerConfigXML.cfgWirelessCommunicationModel.Version;

                m_communicationObjectInfo = item;
            }
        }

        /// <summary>
        /// Converts the installable elements of one PDU into InstallablePDUElements. Each action
        /// phase list is built only when its array has entries, and entries are filtered by
        /// If/NotIf. The INF file names feed three derived values: the install INF name, the
        /// preload list and the uninstall list.
        /// </summary>
        private InstallablePDUElements GetPopulatedInstallablePDUElements(cfgInstallablePDUElements cfgInstElements)
        {
            InstallablePDUElements elements = new InstallablePDUElements();

            if (cfgInstElements.PrepareToInstallActions != null)
            {
                if (cfgInstElements.PrepareToInstallActions.Length > 0)
                {
                    elements.PrepareToInstallActions = GetPopulatedPDUEngineActionList(cfgInstElements.PrepareToInstallActions);
                    // Set as soon as any PDU lists prepare-to-install actions.
                    // ValidateNoConnectionsNoPrepareToInstallActions uses it, and the flag is
                    // never reset, including when UpdateLocStrings rebuilds the PDUs.
                    PrepareToInstallActionsDefined = true;
                }
            }

            if (cfgInstElements.InstallActions != null)
            {
                if (cfgInstElements.InstallActions.Length > 0)
                {
                    elements.InstallActions = GetPopulatedPDUEngineActionList(cfgInstElements.InstallActions);
                }
            }

            if (cfgInstElements.FinishActions != null)
            {
                if (cfgInstElements.FinishActions.Length > 0)
                {
                    elements.FinishActions = GetPopulatedPDUEngineActionList(cfgInstElements.FinishActions);
                }
            }

            if (cfgInstElements.PostInstallActions != null)
            {
                if (cfgInstElements.PostInstallActions.Length > 0)
                {
                    elements.PostInstallActions = GetPopulatedPDUEngineActionList(cfgInstElements.PostInstallActions);
                }
            }

            if (cfgInstElements.UninstallActions != null)
            {
                if (cfgInstElements.UninstallActions.Length > 0)
                {
                    elements.UninstallActions = GetPopulatedPDUEngineActionList(cfgInstElements.UninstallActions);
                }
            }

            // The driver model names are copied only when present, leaving any other value on the
            // new elements object untouched.
            if (cfgInstElements.PrintDriverModelName != null)
            {
                m_logger.LogInfo("  PrintDriverModelName: " + cfgInstElements.PrintDriverModelName, LogCat.InstallerConfigXMLSerialization);
                elements.PrintDriverModelName = cfgInstElements.PrintDriverModelName;
            }

            if (cfgInstElements.ScanDriverModelName != null)
            {
                m_logger.LogInfo("  ScanDriverModelName: " + cfgInstElements.ScanDriverModelName, LogCat.InstallerConfigXMLSerialization);
                elements.ScanDriverModelName = cfgInstElements.ScanDriverModelName;
            }

            // Picks the first conditionally included INF marked as the driver install file. When
            // none is marked, InstallDriverInfFileName is null.
            if (cfgInstElements.InfFileNames != null)
            {
                if (cfgInstElements.InfFileNames.Length > 0)
                {
                    elements.InstallDriverInfFileName = GetInstallDriverInfFileName(cfgInstElements.InfFileNames);
                }
            }

            if (cfgInstElements.InfFileNames != null)
            {
                if (cfgInstElements.InfFileNames.Length > 0)
                {
                    m_logger.LogInfo("  PreloadDriverInfFileNames: ", LogCat.InstallerConfigXMLSerialization);
                    // The true flag turns off the LeaveInDriverStore check, so the preload list
                    // keeps every conditionally included INF name.
                    elements.PreloadDriverInfFileNames = GetPopulatedStringList(cfgInstElements.InfFileNames, true);

                    m_logger.LogInfo("  UninstallDriverInfFileNames: ", LogCat.InstallerConfigXMLSerialization);
                    // The false flag drops INFs marked LeaveInDriverStore. For example, with a.inf
                    // and b.inf where b is marked, preload gets both and uninstall gets only
                    // a.inf.
                    elements.UninstallDriverInfFileNames = GetPopulatedStringList(cfgInstElements.InfFileNames, false);
                }
            }

            return elements;
        }

        /// <summary>
        /// Returns null for a null or empty collection, and otherwise a list of the actions whose
        /// If/NotIf conditions pass, which can be empty. Any action that fails validation in
        /// GetPopulatedPDUEngineActionItem throws and aborts the whole list.
        /// </summary>
        private List<PDUEngineActionItem> GetPopulatedPDUEngineActionList(ICollection<cfgPDUEngineActionItem> cfgActions)
        {
            List<PDUEngineActionItem> pduEngineActions = null;

            if (cfgActions != null)
            {
                if (cfgActions.Count > 0)
                {
                    pduEngineActions = new List<PDUEngineActionItem>();
                    foreach (cfgPDUEngineActionItem item in cfgActions)
                    {
                        if (ConditionallyInclude(item.If, item.NotIf))
                        {
                            PDUEngineActionItem pduEngineAction = GetPopulatedPDUEngineActionItem(item);
                            pduEngineActions.Add(pduEngineAction);
                        }
                    }
                }
            }

            return pduEngineActions;
        }

        /// <summary>
        /// Builds one engine action from its XML form. The switch on the action type chooses which
        /// fields are copied and which are path-substituted. Most command-based types throw
        /// ApplicationException when their command is missing, and an unknown type always throws.
        /// </summary>
        private PDUEngineActionItem GetPopulatedPDUEngineActionItem(cfgPDUEngineActionItem cfgAction)
        {
            PDUEngineActionItem action = new PDUEngineActionItem();

            // Matching ignores case. An unrecognised name maps to None, and a missing attribute
            // leaves Connection at its default.
            if (cfgAction.Connection.IsNotNull())
            {
                switch (cfgAction.Connection.ToUpperInvariant())
                {
                    case "USB":
                        action.Connection = DeviceConnectionType.USB;
                        break;

                    case "WIREDNETWORK":
                        action.Connection = DeviceConnectionType.WiredNetworking;
                        break;

                    case "WIRELESSNETWORK":
                        action.Connection = DeviceConnectionType.WirelessNetworking;
                        break;

                    default:
                        action.Connection = DeviceConnectionType.None;
                        break;
                }
            }

            // These three flags are only ever set to true here. An explicit false in the XML
            // leaves the default of the action object.
            if (cfgAction.SkipOnReconnectSpecified)
            {
                if (cfgAction.SkipOnReconnect)
                {
                    action.SkipOnReconnect = true;
                }
            }

            if (cfgAction.SkipOnHWFirstSpecified)
            {
                if (cfgAction.SkipOnHWFirst)
                {
                    action.SkipOnHWFirst = true;
                }
            }

            if (cfgAction.VisibleOnReconfigSpecified)
            {
                if (cfgAction.VisibleOnReconfig)
                {
                    action.VisibleOnReconfig = true;
                }
            }

            switch (cfgAction.ActionType.cfgPDUEngineActionType)
            {
                case cfgPDUEngineActionType.CopyFiles:
                    action.ActionType = PDUEngineActionType.CopyFiles;
                    action.CopyFilesSourceFile = cfgAction.CopyFilesSourceFile;
                    action.CopyFilesToFile = cfgAction.CopyFilesToFile;
                    // Only the two directories get placeholder substitution. File names and the
                    // include pattern are copied as given.
                    action.CopyFilesSourceDir = GetPathSubstitutedString(cfgAction.CopyFilesSourceDir);
                    action.CopyFilesToDir = GetPathSubstitutedString(cfgAction.CopyFilesToDir);
                    action.CopyFilesInclude = cfgAction.CopyFilesInclude;
                    break;

                case cfgPDUEngineActionType.DeleteFiles:
                    action.ActionType = PDUEngineActionType.DeleteFiles;
                    action.DeleteFilesDir = GetPathSubstitutedString(cfgAction.DeleteFilesDir);
                    action.DeleteFilesFile = cfgAction.DeleteFilesFile;
                    break;

                case cfgPDUEngineActionType.AddARPEntry:
                    action.ActionType = PDUEngineActionType.AddARPEntry;
                    action.ARPKey = cfgAction.ARPKey;
                    action.ARPPublisher = cfgAction.ARPPublisher;
                    action.ARPDisplayName = cfgAction.ARPDisplayName;
                    break;

                case cfgPDUEngineActionType.DeleteARPEntry:
                    action.ActionType = PDUEngineActionType.DeleteARPEntry;
                    action.ARPKey = cfgAction.ARPKey;
                    action.ARPPublisher = cfgAction.ARPPublisher;
                    action.ARPDisplayName = cfgAction.ARPDisplayName;
                    break;

                case cfgPDUEngineActionType.AddProgramsAndFeatures:
                    action.ActionType = PDUEngineActionType.AddProgramsAndFeatures;
                    action.ShortcutName = GetPathSubstitutedString(cfgAction.ShortcutName);
                    action.ShortcutLocName = cfgAction.ShortcutLocName;
                    action.ShortcutExecutuable = GetPathSubstitutedString(cfgAction.ShortcutExecutuable);
                    action.ShortcutExecutuableParams = GetPathSubstitutedString(cfgAction.ShortcutExecutuableParams);
                    action.ShortcutHoverDescription = cfgAction.ShortcutHoverDescription;
                    action.ShortcutLocHoverDescription = cfgAction.ShortcutLocHoverDescription;
                    // Matching ignores case, and an unknown destination falls back to
                    // ProgramsHPCSI. With no destination in the XML, ShortcutDestination keeps its
                    // default.
                    if (cfgAction.ShortcutDestination != null)
                    {
                        switch (cfgAction.ShortcutDestination.ToUpperInvariant())
                        {
                            case "PROGRAMSHPCSI":
                                action.ShortcutDestination = ShortcutDestinationType.ProgramsHPCSI;
                                break;

                            case "STARTUP":
                                action.ShortcutDestination = ShortcutDestinationType.Startup;
                                break;

                            case "PROGRAMSHP":
                                action.ShortcutDestination = ShortcutDestinationType.ProgramsHP;
                                break;

                            case "DESKTOP":
                                action.ShortcutDestination = ShortcutDestinationType.Desktop;
                                break;

                            default:
                                action.ShortcutDestination = ShortcutDestinationType.ProgramsHPCSI;
                                break;
                        }
                    }
                    break;

                case cfgPDUEngineActionType.DeleteProgramsAndFeatures:
                    action.ActionType = PDUEngineActionType.DeleteProgramsAndFeatures;
                    action.ShortcutName = GetPathSubstitutedString(cfgAction.ShortcutName);
                    action.ShortcutLocName = cfgAction.ShortcutLocName;
                    // Deletion uses the same destination mapping and fallback as
                    // AddProgramsAndFeatures, so a shortcut can be found where it was added.
                    if (cfgAction.ShortcutDestination != null)
                    {
                        switch (cfgAction.ShortcutDestination.ToUpperInvariant())
                        {
                            case "PROGRAMSHPCSI":
                                action.ShortcutDestination = ShortcutDestinationType.ProgramsHPCSI;
                                break;

                            case "STARTUP":
                                action.ShortcutDestination = ShortcutDestinationType.Startup;
                                break;

                            case "PROGRAMSHP":
                                action.ShortcutDestination = ShortcutDestinationType.ProgramsHP;
                                break;

                            case "DESKTOP":
                                action.ShortcutDestination = ShortcutDestinationType.Desktop;
                                break;

                            default:
                                action.ShortcutDestination = ShortcutDestinationType.ProgramsHPCSI;
                                break;
                        }
                    }
                    break;

                // For DIFx, MSIExec, PrintUI, NetScan, NetPrint and ShellExecute, ActionType is
                // set only once the command is known to exist. A missing command throws
                // ApplicationException, which ends the whole configuration load.
                case cfgPDUEngineActionType.DIFx:
                    if (cfgAction.DIFxCommand != null)
                    {
                        action.ActionType = PDUEngineActionType.DIFx;
                        action.DIFxCommand = cfgAction.DIFxCommand;
                    }
                    else
                    {
                        throw new ApplicationException("Invalid DIFx action specified: No DIFxCommand is included.");
                    }
                    break;

                case cfgPDUEngineActionType.MSIExec:
                    if (cfgAction.MSIExecCommand != null)
                    {
                        action.ActionType = PDUEngineActionType.MSIExec;
                        // Of the command-based types, only MSIExec gets placeholder substitution
                        // on its command. The five optional MSIExec flags are copied only when
                        // specified.
                        action.MSIExecCommand = GetPathSubstitutedString(cfgAction.MSIExecCommand);
                        if (cfgAction.MSIExecAppendLangParamSpecified)
                        {
                            action.MSIExecAppendLangParam = cfgAction.MSIExecAppendLangParam;
                        }
                        if (cfgAction.MSIExecShowRebootOnErrorSpecified)
                        {
                            action.MSIExecShowRebootOnError = cfgAction.MSIExecShowRebootOnError;
                        }
                        if (cfgAction.MSIExecTestReturnErrorCodeValueSpecified)
                        {
                            action.MSIExecTestReturnErrorCodeValue = cfgAction.MSIExecTestReturnErrorCodeValue;
                        }
                        if (cfgAction.MSIExecAppendPortParamSpecified)
                        {
                            action.MSIExecAppendPortParam = cfgAction.MSIExecAppendPortParam;
                        }
                        if (cfgAction.MSIExecAppendTransformParamSpecified)
                        {
                            action.MSIExecAppendTransformParam = cfgAction.MSIExecAppendTransformParam;
                        }
                    }
                    else
                    {
                        throw new ApplicationException("Invalid MSIExec action specified: No MSIExecCommand is included.");
                    }
                    break;

                case cfgPDUEngineActionType.PrintUI:
                    if (cfgAction.PrintUICommand != null)
                    {
                        action.ActionType = PDUEngineActionType.PrintUI;
                        action.PrintUICommand = cfgAction.PrintUICommand;
                        if (cfgAction.PrintUIPrinterPortName.IsNotNull())
                        {
                            action.PrintUIPrinterPortName = cfgAction.PrintUIPrinterPortName;
                        }
                    }
                    else
                    {
                        throw new ApplicationException("Invalid PrintUI action specified: No PrintUICommand is included.");
                    }
                    break;

                case cfgPDUEngineActionType.NetScan:
                    if (cfgAction.NetScanCommand != null)
                    {
                        action.ActionType = PDUEngineActionType.NetScan;
                        action.NetScanCommand = cfgAction.NetScanCommand;
                        action.NetScanPlugIn = cfgAction.NetScanPlugIn;
                    }
                    else
                    {
                        throw new ApplicationException("Invalid NetScan action specified: No NetScanCommand is included.");
                    }
                    break;

                case cfgPDUEngineActionType.NetPrint:
                    if (cfgAction.NetPrintCommand != null)
                    {
                        action.ActionType = PDUEngineActionType.NetPrint;
                        action.NetPrintCommand = cfgAction.NetPrintCommand;
                        action.NetPrintPlugIn = cfgAction.NetPrintPlugIn;
                    }
                    else
                    {
                        throw new ApplicationException("Invalid NetPrint action specified: No NetPrintCommand is included.");
                    }
                    break;

                case cfgPDUEngineActionType.ProcessStart:
                    // Here ActionType is assigned before the command check, but a missing command
                    // still throws, so no half-built action is returned.
                    action.ActionType = PDUEngineActionType.ProcessStart;

                    if (cfgAction.ProcessStartCommand != null)
                    {
                        action.ProcessStartCommand = GetPathSubstitutedString(cfgAction.ProcessStartCommand);
                        action.ProcessStartArguments = cfgAction.ProcessStartArguments;

                        if (cfgAction.ProcessStartWaitForReturnSpecified)
                        {
                            action.ProcessStartWaitForReturn = cfgAction.ProcessStartWaitForReturn;
                        }

                        if (cfgAction.ProcessStartCheckReturnSpecified)
                        {
                            action.ProcessStartCheckReturn = cfgAction.ProcessStartCheckReturn;
                        }

                        // Always assigned, so a ProcessStart action without an expected return
                        // value checks against 0.
                        if (cfgAction.ProcessStartExpectedReturnSpecified)
                        {
                            action.ProcessStartExpectedReturn = cfgAction.ProcessStartExpectedReturn;
                        }
                        else
                        {
                            action.ProcessStartExpectedReturn = DefaultProcessStartExpectedReturn;
                        }

                        if (cfgAction.ProcessStartPassInstallDataSpecified)
                        {
                            action.ProcessStartPassInstallData = cfgAction.ProcessStartPassInstallData;
                        }

                        // Device query items are added only when at least one exists.
                        // ProcessStartDevQueryFailArgs is copied only in that case, so it is
                        // ignored when no query items are configured.
                        if (cfgAction.ProcessStartDevQueryItems != null)
                        {
                            if (cfgAction.ProcessStartDevQueryItems.cfgQueryCommandLineItem != null)
                            {
                                if (cfgAction.ProcessStartDevQueryItems.cfgQueryCommandLineItem.Length > 0)
                                {
                                    action.DevQueryCommandLineItems = new List<DevQueryCommandLineItem>();
                                    foreach (cfgQueryCommandLineItem devQueryItem in cfgAction
                                             .ProcessStartDevQueryItems.cfgQueryCommandLineItem)
                                    {
                                        var cmdLineItem = new DevQueryCommandLineItem
                                        {
                                            DeviceQueryItemName = devQueryItem.DeviceQueryItemName,
                                            CommandLineParameter = devQueryItem.CommandLineParameter
                                        };

                                        if(devQueryItem.ValueRequiresQuotesSpecified)
                                        {
                                            cmdLineItem.ValueRequiresQuotes = devQueryItem.ValueRequiresQuotes;
                                        }
                                        cmdLineItem.PrependTextValue = devQueryItem.PrependTextValue;
                                        action.DevQueryCommandLineItems.Add(cmdLineItem);
                                    }
                                    action.ProcessStartDevQueryFailArgs = cfgAction.ProcessStartDevQueryFailArgs;
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new ApplicationException("Invalid ProcessStart action specified: No ProcessStartCommand is included.");
                    }
                    break;

                case cfgPDUEngineActionType.ShellExecute:
                    if (cfgAction.ShellExecuteCommand != null)
                    {
                        action.ActionType = PDUEngineActionType.ShellExecute;
                        action.ShellExecuteCommand = cfgAction.ShellExecuteCommand;
                    }
                    else
                    {
                        throw new ApplicationException("Invalid ShellExecute action specified: No ShellExecuteCommand is included.");
                    }
                    break;

                // A Custom action copies every command and file field as written, with no
                // placeholder substitution and no requirement that any field be present.
                case cfgPDUEngineActionType.Custom:
                    action.ActionType = PDUEngineActionType.Custom;
                    action.CustomCommand = cfgAction.CustomCommand;
                    action.CopyFilesSourceFile = cfgAction.CopyFilesSourceFile;
                    action.CopyFilesToFile = cfgAction.CopyFilesToFile;
                    action.CopyFilesSourceDir = cfgAction.CopyFilesSourceDir;
                    action.CopyFilesToDir = cfgAction.CopyFilesToDir;
                    action.CopyFilesInclude = cfgAction.CopyFilesInclude;
                    action.DeleteFilesDir = cfgAction.DeleteFilesDir;
                    action.DeleteFilesFile = cfgAction.DeleteFilesFile;
                    action.DIFxCommand = cfgAction.DIFxCommand;
                    action.MSIExecCommand = cfgAction.MSIExecCommand;
                    action.PrintUICommand = cfgAction.PrintUICommand;
                    action.ProcessStartCommand = cfgAction.ProcessStartCommand;
                    action.ProcessStartArguments = cfgAction.ProcessStartArguments;
                    if (cfgAction.ProcessStartWaitForReturnSpecified)
                    {
                        action.ProcessStartWaitForReturn = cfgAction.ProcessStartWaitForReturn;
                    }
                    if (cfgAction.ProcessStartCheckReturnSpecified)
                    {
                        action.ProcessStartCheckReturn = cfgAction.ProcessStartCheckReturn;
                    }
                    action.ShellExecuteCommand = cfgAction.ShellExecuteCommand;
                    action.TestCommand = cfgAction.TestCommand;
                    break;

                case cfgPDUEngineActionType.Test:
                    action.ActionType = PDUEngineActionType.Test;
                    action.TestCommand = cfgAction.TestCommand;
                    break;

                case cfgPDUEngineActionType.InstallToolbarCheck:
                    action.ActionType = PDUEngineActionType.InstallToolbarCheck;
                    action.InstallToolbarCheckCommand = cfgAction.InstallToolbarCheckCommand;
                    action.InstallToolbarCheckArguments = cfgAction.InstallToolbarCheckArguments;
                    break;

                case cfgPDUEngineActionType.Service:
                    action.ActionType = PDUEngineActionType.Service;
                    action.ServiceName = cfgAction.ServiceName;
                    action.ServiceCommand = cfgAction.ServiceCommand;
                    break;

                // The message names the offending type. Because this runs outside the
                // constructor's try block, the ApplicationException reaches the caller unwrapped.
                default:
                    throw new ApplicationException("Invalid action type specified: " + cfgAction.ActionType.cfgPDUEngineActionType);
            }

            return action;
        }

        /// <summary>
        /// Returns a new list holding the non-null, non-empty names in their original order, with
        /// duplicates kept.
        /// </summary>
        private List<string> GetPDUDependencies(string[] dependentPDUNames)
        {
            List<string> dependencies = new List<string>();

            foreach (string pduName in dependentPDUNames)
            {
                if (!string.IsNullOrEmpty(pduName))
                {
                    dependencies.Add(pduName);
                }
            }

            return dependencies;
        }

        /// <summary>
        /// Returns null for a null or empty collection. Otherwise it lists the Value of each INF
        /// whose If/NotIf conditions pass. With skipLeaveInDriverStoreChecks false, INFs with
        /// LeaveInDriverStore specified and true are also left out.
        /// </summary>
        private List<string> GetPopulatedStringList(ICollection<cfgInfFileName> cfgInfFileNames, bool skipLeaveInDriverStoreChecks)
        {
            List<string> stringList = null;
            if (cfgInfFileNames != null)
            {
                if (cfgInfFileNames.Count > 0)
                {
                    stringList = new List<string>();
                    foreach (cfgInfFileName item in cfgInfFileNames)
                    {
                        if (ConditionallyInclude(item.If, item.NotIf))
                        {
                            // Both the Specified flag and the value must be true to skip. A
                            // LeaveInDriverStore that is not specified counts as false.
                            if (!skipLeaveInDriverStoreChecks)
                            {
                                if (item.LeaveInDriverStoreSpecified && item.LeaveInDriverStore)
                                {
                                    m_logger.LogInfo("     LeaveInDriverStore true, so skipping " + item.Value, LogCat.InstallerConfigXMLSerialization);
                                    continue;
                                }
                            }

                            m_logger.LogInfo("    " + item.Value + " added to list.", LogCat.InstallerConfigXMLSerialization);
                            stringList.Add(item.Value);
                        }
                        else
                        {
                            m_logger.LogInfo("Conditional File " + item.Value + " not included in InstallConfig", LogCat.InstallerConfigXMLSerialization);
                        }
                    }
                }
            }

            return stringList;
        }

        /// <summary>
        /// Scans the INFs in order and returns the Value of the first one that passes its
        /// conditions and has IsDriverInstallFile specified and true. Returns null when there is no
        /// such file, and logs the result either way.
        /// </summary>
        private string GetInstallDriverInfFileName(ICollection<cfgInfFileName> cfgInfFileNames)
        {
            string infFileName = null;

            if (cfgInfFileNames != null)
            {
                if (cfgInfFileNames.Count > 0)
                {
                    foreach (cfgInfFileName item in cfgInfFileNames)
                    {
                        if (ConditionallyInclude(item.If, item.NotIf))
                        {
                            if (item.IsDriverInstallFileSpecified)
                            {
                                if (item.IsDriverInstallFile)
                                {
                                    infFileName = item.Value;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            m_logger.LogInfo("Conditional File " + item.Value + " not evaluated as driver file.", LogCat.InstallerConfigXMLSerialization);
                        }
                    }
                }
            }

            // A null result is logged as an empty name after the label.
            m_logger.LogInfo("DriverInfFileName: " + infFileName, LogCat.InstallerConfigXMLSerialization);

            return infFileName;
        }

        /// <summary>
        /// Replaces each known placeholder with its current value, one token after another in a
        /// fixed order. A replacement value that itself contains a later token is therefore
        /// expanded too. For example, %PreloadExeString% resolving to "%InstanceID%\setup.exe" then
        /// becomes "ABC\setup.exe" when InstanceID is ABC. Tokens ignore no case: they must match
        /// exactly.
        /// </summary>
        private string GetPathSubstitutedString(string inputString)
        {
            string outputString = inputString;

            // A null input comes back as null. The token checks below would otherwise fail on
            // Contains.
            if(inputString == null)
                return outputString;
            
            if (inputString.IsNotNull())
            {
                // The four machine-path tokens use values captured once by
                // PopulatePathSubstitutionData.
                if (outputString.Contains(InstallerRootRef))
                {
                    outputString = outputString.Replace(InstallerRootRef, m_installerRootPath);
                }
                if (outputString.Contains(InstallerRootParentRef))
                {
                    outputString = outputString.Replace(InstallerRootParentRef, m_installerRootParentPath);
                }
                if (outputString.Contains(ProgramFilesRef))
                {
                    outputString = outputString.Replace(ProgramFilesRef, m_programFilesPath);
                }
                if (outputString.Contains(ProgramDataRef))
                {
                    outputString = outputString.Replace(ProgramDataRef, m_programDataPath);
                }
                // The tokens from here on read m_installationInfo and m_productInfo, so they
                // require both objects to exist when a string containing them is substituted.
                if (outputString.Contains(PreloadExeStringRef))
                {
                    outputString = outputString.Replace(PreloadExeStringRef, m_installationInfo.PreloadExeString);
                }
                if (outputString.Contains(InstanceIdRef))
                {
                    outputString = outputString.Replace(InstanceIdRef, m_productInfo.InstanceID);
                }
                if (outputString.Contains(UninstallArgsStringRef))
                {
                    outputString = outputString.Replace(UninstallArgsStringRef, m_installationInfo.UninstallArgsString);
                }
                if (outputString.Contains(ForcedUninstallArgsStringRef))
                {
                    outputString = outputString.Replace(ForcedUninstallArgsStringRef, m_installationInfo.ForcedUninstallArgsString);
                }
                if (outputString.Contains(WirelessArgsStringRef))
                {
                    outputString = outputString.Replace(WirelessArgsStringRef, m_installationInfo.WirelessReconfigArgsString);
                }
                if (outputString.Contains(ConnectAnotherArgsStringRef))
                {
                    outputString = outputString.Replace(ConnectAnotherArgsStringRef, m_installationInfo.ConnectAnotherArgsString);
                }
                // This is the only token that throws when its value is missing. All the others
                // substitute whatever they hold, and String.Replace with a null value removes the
                // token.
                if (outputString.Contains(InstancePreloadPathRef))
                {
                    if (m_instancePreloadPath.IsNotNull())
                    {
                        outputString = outputString.Replace(InstancePreloadPathRef, m_instancePreloadPath);
                    }
                    else
                    {
                        throw new ApplicationException("Instance Preload Path is null.");
                    }
                }
            }

            return outputString;
        }

        /// <summary>
        /// An item is included when its If expression is absent or evaluates true, and its NotIf
        /// expression is absent or evaluates false. For example, If="A" NotIf="B" with A true and B
        /// true gives true &amp;&amp; false, so the item is excluded. Both absent always includes.
        /// </summary>
        private bool ConditionallyInclude(string ifCondition, string notIfCondition)
        {
            bool include = true;
            bool exclude = true;
            if (ifCondition.IsNotNull())
            {
                include = m_conditionChecker.EvaluateExpression(ifCondition);
            }

            if (notIfCondition.IsNotNull())
            {
                exclude = !m_conditionChecker.EvaluateExpression(notIfCondition);
            }

            // Both expressions are evaluated when present; neither short-circuits the other.
            return (include && exclude);
        }

        // Moved to LaunchActionItemResolver
        private string ConstructLaunchItemURL(cfgLaunchActionItem cfgLaunchItem)
        {
            // An empty or null result is what GetLaunchItemsList treats as "not a URL item" before
            // trying a file name and then a command.
            return m_launchActionResolver.ResolveUrl(cfgLaunchItem);
        }

        /// <summary>
        /// Builds a localized file name through the localization info. The path and default name
        /// get placeholder substitution, while the base name and extension are passed as written. A
        /// missing FileNameDefault logs a warning and returns null without calling the localization
        /// info.
        /// </summary>
        private string ConstructLaunchItemFileName(cfgLaunchActionItem cfgLaunchItem)
        {
            string fileName = null;
            if (string.IsNullOrEmpty(cfgLaunchItem.FileNameDefault))
            {
                m_logger.LogWarning("No default file name specified.  Launch item file name could not be constructed.", LogCat.InstallerConfigXMLSerialization);
            }
            else
            {
                // FilePath may be null here. GetPathSubstitutedString passes null straight through
                // to GetLocalizedFileName.
                string xmlDefinedPath = GetPathSubstitutedString(cfgLaunchItem.FilePath);
                string fileNameBase = cfgLaunchItem.FileNameBase;
                string fileExtension = cfgLaunchItem.FileExtension;
                string fileNameDefault = GetPathSubstitutedString(cfgLaunchItem.FileNameDefault);
                fileName = m_localizationInfo.GetLocalizedFileName(xmlDefinedPath, fileNameBase, fileExtension, fileNameDefault);
            }

            return fileName;
        }

        /// <summary>
        /// An empty key returns the default without a lookup. Otherwise a null from the string
        /// lookup also yields the default, while an empty string from the lookup is returned as is.
        /// </summary>
        private string GetLocStringIfAvailable(string key, string defaultString)
        {
            if (string.IsNullOrEmpty(key))
            {
                return defaultString;
            }
            
            string locString = m_stringLookup.GetString(key);
            if(locString.IsNull())
            {
                locString = defaultString;
            }

            return locString;
        }

        /// <summary>
        /// Converts configured launch items into LaunchActionItems, keeping only enabled items
        /// whose If/NotIf conditions pass. Each kept item takes the first kind that applies: a URL
        /// from the resolver, then a localized file name, then a command. Items with none of the
        /// three are dropped with a log line.
        /// </summary>
        private List<LaunchActionItem> GetLaunchItemsList(cfgLaunchActionItem[] cfgLaunchActionItemList)
        {
            List<LaunchActionItem> launchItems = new List<LaunchActionItem>();
            foreach (cfgLaunchActionItem item in cfgLaunchActionItemList)
            {
                if (ConditionallyInclude(item.If, item.NotIf))
                {
                    // Disabled items are logged and dropped even when their conditions pass.
                    if (item.Enabled)
                    {
                        LaunchActionItem launchItem = new LaunchActionItem();
                        launchItem.Name = item.Name;
                        launchItem.NameLoc = GetLocStringIfAvailable(item.NameLoc, item.Name);
                        launchItem.Description = item.Descr;
                        launchItem.DescriptionLoc = GetLocStringIfAvailable(item.DescrLoc, item.Descr);
                        // The URL is tried first, so an item defining both a URL and a file yields
                        // a URL action and its file settings are ignored.
                        string url = ConstructLaunchItemURL(item);
                        if (string.IsNullOrEmpty(url))
                        {
                            // A missing FileNameDefault also logs a warning in
                            // ConstructLaunchItemFileName before the command is tried.
                            string fileName = ConstructLaunchItemFileName(item);
                            if (string.IsNullOrEmpty(fileName))
                            {
                                string command = item.Command;
                                if (string.IsNullOrEmpty(command))
                                {
                                    m_logger.LogInfo("  Nothing specified for this launch item to do.  Item not added to Nav Page", LogCat.InstallerConfigXMLSerialization);
                                    continue;
                                }
                                else
                                {
                                    launchItem.ActionType = LaunchActionItemType.Command;
                                    launchItem.Command = command;
                                    // Without a configured path, the command runs from the
                                    // directory current at this moment, which is read again here
                                    // instead of using m_installerRootPath.
                                    if (string.IsNullOrEmpty(item.CommandPath))
                                    {
                                        launchItem.CommandPath = Directory.GetCurrentDirectory();
                                    }
                                    else
                                    {
                                        launchItem.CommandPath = GetPathSubstitutedString(item.CommandPath);
                                    }

                                    // Options are normalised to an empty string, so CommandOptions
                                    // is never null for command items.
                                    if (string.IsNullOrEmpty(item.CommandOptions))
                                    {
                                        launchItem.CommandOptions = string.Empty;
                                    }
                                    else
                                    {
                                        launchItem.CommandOptions = item.CommandOptions;
                                    }
                                    launchItems.Add(launchItem);
                                }
                            }
                            else
                            {
                                launchItem.ActionType = LaunchActionItemType.File;
                                launchItem.FileName = fileName;
                                launchItems.Add(launchItem);
                            }
                        }
                        else
                        {
                            launchItem.ActionType = LaunchActionItemType.URL;
                            launchItem.URL = url;
                            launchItems.Add(launchItem);
                        }
                    }
                    else
                    {
                        m_logger.LogInfo("  Launch Item: " + item.Name + " is disabled.", LogCat.InstallerConfigXMLSerialization);
                    }
                }
                else
                {
                    m_logger.LogInfo("Conditional Launch Item " + item.Name + " not included in InstallConfig.", LogCat.InstallerConfigXMLSerialization);
                }
            }

            return launchItems;
        }

        /// <summary>
        /// Returns true when the raw XML lists a connection named WiredNetworkConnection or
        /// WirelessNetworkConnection in any letter case, before any If/NotIf filtering. Used only
        /// to decide whether ShowEPrintText is applied.
        /// </summary>
        private bool IsEPrintSupportedConnectionAvailable(InstallerConfigXML installerConfigXML)
        {
            if (installerConfigXML.cfgConnectionItems.IsNotNull())
            {
                if (installerConfigXML.cfgConnectionItems.Length > 0)
                {
                    // Any stops at the first matching name. Each item's Name is upper-cased before
                    // the comparison.
                    return installerConfigXML.cfgConnectionItems.Any(connItem =>
                        connItem.Name.ToUpperInvariant().Equals("WIREDNETWORKCONNECTION") ||
                        connItem.Name.ToUpperInvariant().Equals("WIRELESSNETWORKCONNECTION"));
                }
            }

            return false;
        }

        /// <summary>
        /// Runs the checks in priority order and keeps only the first failure. With an invalid
        /// custom file name and no connections, the message is about the file name.
        /// </summary>
        private void ValidateInstallerConfiguration()
        {
            // A non-null result here skips the later check, since that check would judge the
            // fallback configuration rather than the one requested.
            ValidationErrorMessage = ValidateCustomICFileName();

            // Only validate other install configuration details if custom file name is
            // NOT invalid.
            if (ValidationErrorMessage.IsNull())
            {
                ValidationErrorMessage = ValidateNoConnectionsNoPrepareToInstallActions();
            }
        }

        /// <summary>
        /// Flags a configuration where PDUs define prepare-to-install actions but no connection
        /// item survived its conditions. Having connections without such actions, or neither, is
        /// accepted and gives null.
        /// </summary>
        private string ValidateNoConnectionsNoPrepareToInstallActions()
        {
            string error = null;

            if (!ConnectionsDefined)
            {
                if (PrepareToInstallActionsDefined)
                {
                    error = "strErrorNoConnsPrepareToInstActions";
                }
            }

            return error;
        }

        /// <summary>
        /// Returns a fixed message when the stream reported that the custom config file name was
        /// unusable, and null otherwise.
        /// </summary>
        private string ValidateCustomICFileName()
        {
            string error = null;
            if (InvalidCustomICFileName)
            {
                error = "The Installer Config file name specified on the command line is invalid or not found.";
            }

            return error;
        }
    }
}
