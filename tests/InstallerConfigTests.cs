/*
 * Exercises InstallerConfig end to end on configs built by TestConfig. The tests cover which
 * config file is opened (a custom name, the current folder, the library folder or its parent), how
 * TestConfig.Full loads into product, installation, language, condition, connection and PDU data,
 * and which items conditions leave out. They also cover how launch items resolve, defaults,
 * validation messages, exceptions from broken configs and refreshing localized names. Most tests
 * load through config.Load and assert on the returned model, setting config.Strings first where a
 * localized value is checked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using IXVEVO.CommonTools.CSI;
using IXVEVO.CommonTypes.CSI;
using IXVEVO.InstallTools.CSI;
using IXVEVO.XMLSchemaObjects.CSI;
using Xunit;

namespace IXVEVO.InstallConfig.CSI.Tests
{
    public class InstallerConfigTests
    {
        /// <summary>
        /// TestConfig.Full without its connection items; Singleline lets the dot match line breaks,
        /// and the greedy .* reaches from the first opening tag to the last closing one.
        /// </summary>
        private static readonly string NoConnections = Regex.Replace(TestConfig.Full,
            "<cfgConnectionItems>.*</cfgConnectionItems>", "", RegexOptions.Singleline);

        /// <summary>
        /// Builds the file name and stream objects from the given arguments, opens the stream and
        /// returns the opened path with the invalid-custom-name flag; the cast expects a
        /// FileStream, and the using closes it so the file is not left open.
        /// </summary>
        private static string OpenedFileName(string[] args, out bool invalidCustomFileName)
        {
            InstallerConfigFileStream configFileStream = new InstallerConfigFileStream(
                new InstallerConfigFileName(new InstallOptions(args)));
            using (FileStream stream = (FileStream)configFileStream.GetStream())
            {
                invalidCustomFileName = configFileStream.InvalidCustomICFileName;
                return stream.Name;
            }
        }

        /// <summary>
        /// With -InstallerConfigFileName the named file is opened when it exists; a name that does
        /// not exist is flagged invalid and the default file, config.FilePath, is opened instead.
        /// </summary>
        [Fact]
        public void FindsTheCustomFileElseTheDefaultInTheCurrentFolder()
        {
            using (TestConfig config = new TestConfig("<InstallerConfigXML />"))
            {
                bool invalid;
                string custom = Path.Combine(config.Folder, "custom.xml");
                File.WriteAllText(custom, "<InstallerConfigXML />");

                Assert.Equal(custom, OpenedFileName(new[] { "-InstallerConfigFileName", custom }, out invalid));
                Assert.False(invalid);

                Assert.Equal(config.FilePath, OpenedFileName(new[] { "-InstallerConfigFileName", "missing.xml" }, out invalid));
                Assert.True(invalid);
            }
        }

        /// <summary>
        /// With no default file in the current folder, an InstallerConfig.xml in the parent of the
        /// library's folder is used, and one beside the library takes precedence over it.
        /// </summary>
        [Fact]
        public void FallsBackToTheLibraryFolderThenItsParent()
        {
            using (TestConfig config = new TestConfig("<InstallerConfigXML />"))
            {
                // Removing the default file forces the search past the current folder.
                File.Delete(config.FilePath);
                string libraryFolder = Path.GetDirectoryName(typeof(InstallerConfig).Assembly.Location);
                string beside = Path.Combine(libraryFolder, "InstallerConfig.xml");
                string parent = Path.Combine(Directory.GetParent(libraryFolder).FullName, "InstallerConfig.xml");
                bool invalid;
                try
                {
                    File.WriteAllText(parent, "<InstallerConfigXML />");
                    Assert.Equal(parent, OpenedFileName(new string[0], out invalid));

                    File.WriteAllText(beside, "<InstallerConfigXML />");
                    Assert.Equal(beside, OpenedFileName(new string[0], out invalid));
                    Assert.False(invalid);
                }
                finally
                {
                    // These files lie outside config.Folder, so they are removed here even when an
                    // assertion fails; File.Delete does nothing for a file that was never written.
                    File.Delete(parent);
                    File.Delete(beside);
                }
            }
        }

        /// <summary>
        /// Loads TestConfig.Full and checks values from each part of the model, including strings
        /// looked up by key, paths joined onto the config folder and the action lists of the PDU
        /// item.
        /// </summary>
        [Fact]
        public void LoadsEveryPartOfTheModel()
        {
            using (TestConfig config = new TestConfig(TestConfig.Full))
            {
                // Set before Load, so the localized title and the finish comment are taken from
                // these keys.
                config.Strings["strTitle"] = "Drucker P100";
                config.Strings["strFinish"] = "Fertig";
                InstallerConfig ic = config.Load();
                string root = config.Folder;

                ProductInformationData product = ic.ProductInfo;
                Assert.Equal("Drucker P100", product.TitleLoc);
                Assert.Equal("P100Inst", product.InstanceID);
                Assert.True(product.ShowSkipPnPCheckbox && product.ShowEPrintText && product.SupportsSmartInstall);
                Assert.False(product.DocumentationOnlyInstall);
                Assert.Equal("Fertig", product.FinishScreenCommentString);
                Assert.Equal("P100 Series", product.ModelSeriesName);
                // The configured pattern is upper case and this id lower case, so the match only
                // holds if the regex ignores case.
                Assert.Matches(product.XpUsbDeviceIdRegex, @"usbprint\vendor_p100");
                Assert.Equal(2, Assert.Single(product.Models).NumDevNodes);
                Assert.Equal("https://support.example.test/p100", Assert.Single(product.ProductLaunchActionItems).URL);
                // The expected URL carries h_client=pim, so the client parameter is added to this
                // item.
                Assert.Equal("https://register.example.test/?p=p100&h_client=pim", Assert.Single(product.PimButtonLaunchActionItems).URL);
                Assert.Empty(product.PimAutomaticLaunchActionItems);

                InstallationInfoData install = ic.InstallationInfo;
                // Paths are joined with a literal slash onto the config folder, and the preload
                // exe lies in its parent.
                Assert.Equal(root + "/data", install.InstallDataPathPrefix);
                Assert.Equal(Directory.GetParent(root).FullName + "/setup.exe", install.PreloadExeString);
                Assert.Equal("-uninstall P100Inst", install.UninstallArgsString);
                Assert.Equal(new[] { 60, 90, 0 }, new[] { install.ThreadTimeoutSeconds, install.PnPThreadTimeOutSeconds, install.InstallThreadTimeoutSeconds });
                Assert.Equal("https://help.example.test", Assert.Single(install.HelpLaunchItems).URL);
                Assert.Equal(" ", install.FiViSpiInfoLaunchItem.FileName);

                Assert.Equal(new[] { HPLocalizationLanguageType.English, HPLocalizationLanguageType.German }, ic.SupportedLanguages);
                // The same list instance, not a copy, is handed to the localization service during
                // Load.
                Assert.Same(ic.SupportedLanguages, config.Localization.SupportedLanguages);

                // Index 1 is the second condition; attributes it leaves out, such as the OS major
                // version, come back null.
                SystemConditionItem windows = ic.SystemConditionItems[1];
                Assert.Equal(2, windows.CurrentOSPlatform);
                Assert.Null(windows.CurrentOSVersionMajor);
                Assert.Equal(SystemArchitectureType.Sys64Bit, windows.CurrentArchitecture);
                Assert.Equal(HPLocalizationLanguageType.German, windows.CurrentLanguage);
                Assert.Equal(600, windows.MinScreenRes.Second);
                // The stub checker returns false for a name it was never given, so this also shows
                // that Load added the conditions to config.Checker.
                Assert.True(config.Checker.EvaluateExpression("Always"));
                // The condition lists hold their error messages as the keys themselves.
                Assert.Equal("strBlocked", Assert.Single(ic.SystemCheckConditions.BlockCondtions).ErrorMessage);
                Assert.Equal("strSupported", Assert.Single(ic.SystemCheckConditions.SupportedConditions).ErrorMessage);
                Assert.Equal("strMinimum", Assert.Single(ic.SystemCheckConditions.MinimumOnlyConditions).ErrorMessage);

                // Connections keep config order; the absence of the wireless one is checked in
                // ConditionsDecideWhatIsIncluded.
                Assert.Equal(new[] { DeviceConnectionType.USB, DeviceConnectionType.WiredNetworking }, ic.ConnectionItems.Select(c => c.ConnectionType));
                Assert.True(ic.ConnectionItems[0].IsDefaultConnection);
                Assert.Equal(new Guid(TestConfig.Guid1), Assert.Single(ic.PDUEngineItems).PDUTypeID);
                Assert.Equal("Wl.dll", ic.CommunicationObjectInfo.AssemblyName);

                PDUItem driver = Assert.Single(ic.PDUItems);
                Assert.Equal(new Guid(TestConfig.Guid2), driver.PDUID);
                Assert.True(driver.IsSelected && driver.IsCritical && driver.IsInternetComponent);
                Assert.Equal(root + "/driver", driver.PDUDataPath);
                Assert.Equal(new[] { "Base" }, driver.DependentUponPDU);

                InstallablePDUElements elements = Assert.IsType<InstallablePDUElements>(driver.PDUElements);
                PDUEngineActionItem copy = Assert.Single(elements.PrepareToInstallActions);
                Assert.Equal(PDUEngineActionType.CopyFiles, copy.ActionType);
                Assert.Equal(DeviceConnectionType.USB, copy.Connection);
                Assert.True(copy.SkipOnReconnect);
                Assert.Equal(root + "/files", copy.CopyFilesSourceDir);
                Assert.Equal("/opt/Vendor/P100Inst", copy.CopyFilesToDir);

                PDUEngineActionItem process = elements.InstallActions[0];
                Assert.Equal(PDUEngineActionType.ProcessStart, process.ActionType);
                Assert.Equal(root + "/setup", process.ProcessStartCommand);
                Assert.True(process.ProcessStartWaitForReturn);
                Assert.True(Assert.Single(process.DevQueryCommandLineItems).ValueRequiresQuotes);
                Assert.Equal("-nodev", process.ProcessStartDevQueryFailArgs);
                Assert.Equal(PDUEngineActionType.MSIExec, elements.InstallActions[1].ActionType);
                Assert.True(elements.InstallActions[1].MSIExecAppendLangParam);

                PDUEngineActionItem shortcut = Assert.Single(elements.PostInstallActions);
                Assert.Equal("P100Inst Tools", shortcut.ShortcutName);
                Assert.Equal(ShortcutDestinationType.Desktop, shortcut.ShortcutDestination);
                Assert.Equal("Spooler", Assert.Single(elements.UninstallActions).ServiceName);
                // Expected null rather than empty, unlike PimAutomaticLaunchActionItems above.
                Assert.Null(elements.FinishActions);
                Assert.Equal("P100 PCL", elements.PrintDriverModelName);
                Assert.Equal("p100.inf", elements.InstallDriverInfFileName);
                Assert.Equal(new[] { "p100.inf", "shared.inf" }, elements.PreloadDriverInfFileNames);
                Assert.Equal(new[] { "p100.inf" }, elements.UninstallDriverInfFileNames);
                Assert.Null(ic.ValidationErrorMessage);
            }
        }

        /// <summary>
        /// Items the test expects to be dropped by their conditions: the WinOnly launch item, the
        /// wireless connection, the DIFx install action and win.inf among the preload INF names.
        /// </summary>
        [Fact]
        public void ConditionsDecideWhatIsIncluded()
        {
            using (TestConfig config = new TestConfig(TestConfig.Full))
            {
                InstallerConfig ic = config.Load();

                NavigationPageItem page = Assert.Single(ic.NavPageItems);
                Assert.Equal("Start", page.Name);
                Assert.DoesNotContain(page.LaunchItems, item => item.Name == "WinOnly");
                Assert.DoesNotContain(ic.ConnectionItems, connection => connection.Name == "WirelessNetworkConnection");
                InstallablePDUElements elements = (InstallablePDUElements)Assert.Single(ic.PDUItems).PDUElements;
                Assert.DoesNotContain(elements.InstallActions, action => action.ActionType == PDUEngineActionType.DIFx);
                Assert.DoesNotContain("win.inf", elements.PreloadDriverInfFileNames);
                Assert.Equal("P100Finished", ic.ProductInfo.CoInstallerFinishEventName);
            }
        }

        /// <summary>
        /// Each launch item resolves by its type: a URL built from a base plus parameters, a file
        /// replaced by its localized version when that exists, or a command with path and options.
        /// </summary>
        [Fact]
        public void LaunchItemsBecomeUrlsLocalizedFilesOrCommands()
        {
            using (TestConfig config = new TestConfig(TestConfig.Full))
            {
                // The test expects the language de, so this readme_de.txt is the localized file
                // that exists; eula.txt gets no such file and falls back to the default name.
                File.WriteAllText(Path.Combine(config.Folder, "readme_de.txt"), "Lies mich");
                config.Strings["strWeb"] = "Webseite";
                InstallerConfig ic = config.Load();

                List<LaunchActionItem> items = ic.NavPageItems[0].LaunchItems;
                Assert.Equal(new[] { "Web", "Readme", "Tool" }, items.Select(item => item.Name));
                Assert.Equal(LaunchActionItemType.URL, items[0].ActionType);
                // The base URL followed by language and country, each as an h_ and a plain
                // parameter, and then h_client=csi.
                Assert.Equal("https://www.example.test/?p=p100&h_lang=de&lang=de&h_cc=de&cc=de&h_client=csi", items[0].URL);
                Assert.Equal("Webseite", items[0].NameLoc);
                Assert.Equal(LaunchActionItemType.File, items[1].ActionType);
                Assert.Equal(Path.Combine(config.Folder, "readme_de.txt"), items[1].FileName);
                Assert.Equal(LaunchActionItemType.Command, items[2].ActionType);
                Assert.Equal(new[] { "tool", config.Folder + "/bin", "-quiet" }, new[] { items[2].Command, items[2].CommandPath, items[2].CommandOptions });
                Assert.Equal(Path.Combine(config.Folder, "eula.txt"), ic.InstallationInfo.EulaLaunchItem.FileName);
            }
        }

        /// <summary>
        /// Language params are switched off while country and client params are asked for, yet
        /// under the invariant culture the URL is expected unchanged, so neither gives a value
        /// here; an item without a URL base gives null.
        /// </summary>
        [Fact]
        public void ResolveUrlAddsOnlyTheParamsAskedForThatHaveValues()
        {
            CultureInfo previous = CultureInfo.CurrentCulture;
            // CurrentCulture is per thread, so it is set here and put back in the finally block to
            // leave later tests on this thread unaffected.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                LaunchActionItemResolver resolver = new LaunchActionItemResolver(new LocalizationInfo());
                // Each Specified flag marks its optional value as present, the XmlSerializer
                // convention for optional attributes.
                cfgLaunchActionItem item = new cfgLaunchActionItem
                {
                    URLBase = "https://www.example.test/?p=1",
                    URLAddLangParams = false,
                    URLAddLangParamsSpecified = true,
                    URLAddCCParams = true,
                    URLAddCCParamsSpecified = true,
                    URLAddClientParam = true,
                    URLAddClientParamSpecified = true
                };
                Assert.Equal("https://www.example.test/?p=1", resolver.ResolveUrl(item));
                Assert.Null(resolver.ResolveUrl(new cfgLaunchActionItem()));
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }

        /// <summary>
        /// With no connection items ShowEPrintText is expected false, and with the
        /// XPUSBDeviceIDRegex attribute removed as well the regex falls back to a default that the
        /// test expects to match the given id.
        /// </summary>
        [Fact]
        public void ProductInfoDefaultsWithoutNetworkConnectionOrRegex()
        {
            using (TestConfig config = new TestConfig(NoConnections.Replace("XPUSBDeviceIDRegex='USBPRINT.*P100'", "")))
            {
                ProductInformationData product = config.Load().ProductInfo;
                Assert.False(product.ShowEPrintText);
                Assert.Matches(product.XpUsbDeviceIdRegex, @"usbprint\velvito_calmelix");
            }
        }

        /// <summary>
        /// A custom file name that does not exist yields the plain English message; a config that
        /// has prepare-to-install actions but no connections yields the string key as the message.
        /// </summary>
        [Fact]
        public void ValidationFlagsAnInvalidCustomFileAndPrepareActionsWithoutConnections()
        {
            using (TestConfig config = new TestConfig(TestConfig.Full))
            {
                Assert.Equal("The Installer Config file name specified on the command line is invalid or not found.",
                    config.Load("-InstallerConfigFileName", "missing.xml").ValidationErrorMessage);
            }

            using (TestConfig config = new TestConfig(NoConnections))
            {
                Assert.Equal("strErrorNoConnsPrepareToInstActions", config.Load().ValidationErrorMessage);
            }
        }

        /// <summary>
        /// Each row cuts one part out of TestConfig.Full by regex and expects Load to throw with
        /// that text in the message: a missing product or installation section, malformed XML once
        /// the closing root tag is gone, or an MSIExec action with no command.
        /// </summary>
        [Theory]
        [InlineData("<cfgProductInfo .*</cfgProductInfo>", "Product Information section missing")]
        [InlineData("<cfgInstallationInfo .*</cfgInstallationInfo>", "Installation Information section missing")]
        [InlineData("</InstallerConfigXML>", "InstallerConfig(): There is an error in XML document")]
        [InlineData("MSIExecCommand='[^']*'", "No MSIExecCommand is included")]
        public void BrokenConfigsThrow(string removed, string message)
        {
            using (TestConfig config = new TestConfig(Regex.Replace(TestConfig.Full, removed, "", RegexOptions.Singleline)))
            {
                // ThrowsAny accepts the given type or any derived one, so the test pins only the
                // message.
                Exception thrown = Assert.ThrowsAny<Exception>(() => config.Load());
                Assert.Contains(message, thrown.Message);
            }
        }

        /// <summary>
        /// NameLoc is Start after Load; once strStart and strDriver are added to the lookup,
        /// UpdateLocStrings picks them up for the page and PDU names without a new Load.
        /// </summary>
        [Fact]
        public void UpdateLocStringsRebuildsFromTheCurrentLookup()
        {
            using (TestConfig config = new TestConfig(TestConfig.Full))
            {
                InstallerConfig ic = config.Load();
                Assert.Equal("Start", ic.NavPageItems[0].NameLoc);

                config.Strings["strStart"] = "Anfang";
                config.Strings["strDriver"] = "Treiber";
                ic.UpdateLocStrings();

                Assert.Equal("Anfang", ic.NavPageItems[0].NameLoc);
                Assert.Equal("Treiber", Assert.Single(ic.PDUItems).NameLoc);
            }
        }
    }
}
