// The installer's part, in short: loads InstallerConfig.xml with the library, prints what was loaded,
// then writes an InstallData record for the printer that the options give and reads it back.
// Options: -InstallerConfigFileName <file>, -USBPort <port> (default USB001), or for a network
// printer -IPv4Address <address>, -IPv6Address <address>, -HostName <name>, -MACAddress <mac>;
// -PrinterName <friendly name>. The library's log goes to standard error.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

using IXVEVO.CommonTools.CSI;
using IXVEVO.CommonTypes.CSI;
using IXVEVO.InstallTools.CSI;

namespace IXVEVO.InstallConfig.CSI.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The same options object supplies the config file name here and, later in
            // WriteInstallData, the printer port, name and network details.
            InstallOptions options = new InstallOptions(args);
            // Sending the library's log to standard error keeps it apart from the report this
            // program writes to standard output.
            ILogger logger = new TextLogger(Console.Error);
            // This fixed key-to-text table is wrapped in a StringLookup when the config is built
            // below. Keys absent from it have no text here.
            Dictionary<string, string> strings = new Dictionary<string, string>
            {
                { "strTitle", "Velvito P100 Full Feature Software" },
                { "strFinish", "Your printer is ready." },
                { "strHelp", "Help" },
                { "strWelcome", "Welcome" },
                { "strSupport", "Get support" },
                { "strSupportDescr", "Answers, drivers and manuals on the web" },
                { "strReadme", "Read me" },
                { "strPrintDriver", "Print driver" },
                { "strScanApp", "Scan application" }
            };
            // One LocalizationInfo instance is passed both to InstallerConfig and to its
            // LaunchActionItemResolver, so both work from the same localization state.
            LocalizationInfo localizationInfo = new LocalizationInfo();
            // The checker is kept in a variable because the same instance given to the config is
            // used again below to evaluate each system condition by name.
            ConditionChecker conditionChecker = new ConditionChecker();

            // Every value printed below comes from this single InstallerConfig built on the
            // resolved config file stream.
            InstallerConfigFileStream configFileStream = new InstallerConfigFileStream(new InstallerConfigFileName(options));
            InstallerConfig config = new InstallerConfig(configFileStream, logger, conditionChecker, new StringLookup(strings),
                localizationInfo, new LaunchActionItemResolver(localizationInfo));

            // Describe leaves out launch items, so each launch item list of the product is printed
            // on its own lines right after the product line.
            Console.WriteLine("Product: " + Describe(config.ProductInfo));
            PrintEach("  Product launch item", config.ProductInfo.ProductLaunchActionItems);
            PrintEach("  Post-install automatic", config.ProductInfo.PimAutomaticLaunchActionItems);
            PrintEach("  Post-install button", config.ProductInfo.PimButtonLaunchActionItems);
            PrintEach("  Post-install check box", config.ProductInfo.PimCheckBoxLaunchActionItems);
            Console.WriteLine("Installation: " + Describe(config.InstallationInfo));
            // These single launch items are wrapped in one-element arrays so PrintEach can print
            // them the same way as the lists.
            PrintEach("  EULA", new[] { config.InstallationInfo.EulaLaunchItem });
            PrintEach("  FiViSpy info", new[] { config.InstallationInfo.FiViSpiInfoLaunchItem });
            PrintEach("  Internet info", new[] { config.InstallationInfo.InternetInfoLaunchItem });
            PrintEach("  Help", config.InstallationInfo.HelpLaunchItems);
            Console.WriteLine("Languages: " + string.Join(", ", config.SupportedLanguages));
            foreach (SystemConditionItem condition in config.SystemConditionItems)
            {
                // The condition's Name is passed to EvaluateExpression, and its result is printed
                // next to the condition's own settings.
                Console.WriteLine("System condition: " + Describe(condition) + " -> holds here: " + conditionChecker.EvaluateExpression(condition.Name));
            }
            // BlockCondtions is the library's own member name and is used as it stands.
            PrintEach("Block check condition", config.SystemCheckConditions.BlockCondtions);
            PrintEach("Supported check condition", config.SystemCheckConditions.SupportedConditions);
            PrintEach("Minimum only check condition", config.SystemCheckConditions.MinimumOnlyConditions);
            foreach (NavigationPageItem page in config.NavPageItems)
            {
                Console.WriteLine("Nav page: " + page.Name + " (" + page.NameLoc + ")");
                PrintEach("  Launch item", page.LaunchItems);
            }
            PrintEach("Connection", config.ConnectionItems);
            PrintEach("PDU engine", config.PDUEngineItems);
            foreach (PDUItem pdu in config.PDUItems)
            {
                PrintPDUItem(pdu);
            }
            Console.WriteLine("Communication model: " + Describe(config.CommunicationObjectInfo));
            // When the config has no validation error message, the word "none" is printed instead.
            Console.WriteLine("Validation error: " + (config.ValidationErrorMessage ?? "none"));

            // The install record shares this logger and config, so its file name and arguments
            // follow from the loaded configuration.
            WriteInstallData(new InstallData(logger, config), options, config);
        }

        private static void WriteInstallData(InstallData installData, IInstallOptions options, InstallerConfig config)
        {
            Console.WriteLine("InstallData file: " + installData.InstallDataFileName + " (exists: " + installData.Exists() + ")");
            Console.WriteLine("InstallData arguments:" + installData.InstallDataArguments);

            // USB is the default. Giving any of IPv4Address, IPv6Address or HostName switches to a
            // wired network printer. MACAddress alone does not switch, and it is only read once
            // one of those three is set.
            DeviceConnectionType connection = DeviceConnectionType.USB;
            Installer_NetworkPrinter networkPrinter = null;
            if (options.GetOption("IPv4Address") != null || options.GetOption("IPv6Address") != null || options.GetOption("HostName") != null)
            {
                connection = DeviceConnectionType.WiredNetworking;
                networkPrinter = new Installer_NetworkPrinter
                {
                    IPv4Address = options.GetOption("IPv4Address"),
                    IPv6Addresses = options.GetOption("IPv6Address"),
                    HostName = options.GetOption("HostName"),
                    HardwareAddress = options.GetOption("MACAddress")
                };
            }

            // With no -USBPort option the port is USB001.
            string usbPort = options.GetOption("USBPort") ?? "USB001";
            // With no -PrinterName option the first model's DeviceModelName is used, so the config
            // must list at least one model.
            string printerName = options.GetOption("PrinterName") ?? config.ProductInfo.Models[0].DeviceModelName;
            // Precondition: the first PDU item exists and its elements are InstallablePDUElements,
            // because the print driver model name is taken from it.
            InstallablePDUElements driver = (InstallablePDUElements)config.PDUItems[0].PDUElements;
            // Store receives the USB port only for a USB connection and null for a network
            // printer. CreateData on the next line receives usbPort in both cases.
            installData.Store(driver.PrintDriverModelName, connection == DeviceConnectionType.USB ? usbPort : null, printerName);
            installData.CreateData(connection, networkPrinter, usbPort, printerName);

            // The record is read back from the same InstallDataFileName so the output shows what
            // was actually stored, not the values passed in.
            InstallDataXML record = installData.Deserialize(installData.InstallDataFileName);
            Console.WriteLine("Last install: " + Describe(record.LastInstall));
            PrintEach("Earlier install", record.Install);
        }

        private static void PrintPDUItem(PDUItem pdu)
        {
            Console.WriteLine("PDU item: " + Describe(pdu));
            // Describe skips InstallablePDUElements and action lists, so the elements and each of
            // the five action lists are printed here in install-phase order.
            InstallablePDUElements elements = (InstallablePDUElements)pdu.PDUElements;
            Console.WriteLine("  Elements: " + Describe(elements));
            PrintEach("  PrepareToInstall action", elements.PrepareToInstallActions);
            PrintEach("  Install action", elements.InstallActions);
            PrintEach("  Finish action", elements.FinishActions);
            PrintEach("  PostInstall action", elements.PostInstallActions);
            PrintEach("  Uninstall action", elements.UninstallActions);
        }

        private static void PrintEach(string label, IEnumerable items)
        {
            // A null collection prints nothing instead of failing the foreach.
            foreach (object item in items ?? new object[0])
            {
                Console.WriteLine(label + ": " + Describe(item));
            }
        }

        /// <summary>Name=value for each property that is set (not null, false or 0); launch items and actions are printed on lines of their own.</summary>
        private static string Describe(object value)
        {
            List<string> parts = new List<string>();
            // Only public properties are reflected, and each is read with GetValue, so a getter
            // that throws stops the whole description.
            foreach (PropertyInfo property in value.GetType().GetProperties())
            {
                object propertyValue = property.GetValue(value);
                // A value equal to boxed false or boxed int 0 counts as unset and is skipped. For
                // example, Enabled=false does not appear. Launch items, action lists and
                // installable elements are left out because the callers print them on lines of
                // their own.
                if (propertyValue != null && !propertyValue.Equals(false) && !propertyValue.Equals(0) && !(propertyValue is LaunchActionItem) && !(propertyValue is IEnumerable<LaunchActionItem>)
                    && !(propertyValue is IEnumerable<PDUEngineActionItem>) && !(propertyValue is InstallablePDUElements))
                {
                    parts.Add(property.Name + "=" + Text(propertyValue));
                }
            }

            // Parts are joined with ", ". An object with no set property yields an empty string.
            return string.Join(", ", parts);
        }

        private static string Text(object value)
        {
            // Strings are checked before IEnumerable because a string is also enumerable and would
            // otherwise print as a list of characters.
            if (value is string || value is ValueType || value is Regex)
            {
                return value.ToString();
            }

            if (value is IEnumerable items)
            {
                // Each element is formatted recursively. For example, string[] { "A", "B" }
                // becomes "[A; B]".
                return "[" + string.Join("; ", items.Cast<object>().Select(Text)) + "]";
            }

            // Any other object is described by its properties inside braces, which may recurse
            // further through Describe and Text.
            return "{" + Describe(value) + "}";
        }
    }
}
