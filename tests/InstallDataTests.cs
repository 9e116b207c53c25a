/*
 * Checks the install record that InstallData keeps for a loaded config: its path and the quoted
 * argument that passes it on, that each CreateData call adds an entry while earlier ones are kept,
 * and that Delete removes the file.
 */
using System.IO;

using IXVEVO.CommonTools.CSI;
using IXVEVO.CommonTypes.CSI;
using Xunit;

namespace IXVEVO.InstallConfig.CSI.Tests
{
    public class InstallDataTests
    {
        [Fact]
        public void CreateDataKeepsEarlierInstallsAndDeleteRemovesTheFile()
        {
            using (TestConfig config = new TestConfig(TestConfig.Full))
            {
                InstallData installData = new InstallData(new TextLogger(config.Log), config.Load());
                string fileName = Path.Combine(config.Folder, "data", "InstallDataP100Inst.xml");
                Assert.Equal(fileName, installData.InstallDataFileName);
                Assert.Equal(" -installData \"" + fileName + "\"", installData.InstallDataArguments);
                Assert.False(installData.Exists());

                installData.CreateData(DeviceConnectionType.USB, null, "USB001", "Office");
                // The printer's IPv4Address holds the literal "IPv6", and the record below expects
                // fe80::1 from IPv6Addresses as its IP address.
                installData.CreateData(DeviceConnectionType.WiredNetworking,
                    new Installer_NetworkPrinter { IPv4Address = "IPv6", IPv6Addresses = "fe80::1", HostName = "printer1" }, null, null);
                Assert.True(installData.Exists());

                InstallDataXML record = installData.Deserialize(installData.InstallDataFileName);
                // Only the earlier USB install is in Install; the newer network install is read
                // from LastInstall, with its unset friendly name and MAC written as
                // "uninitialized" and its USB port left null.
                InstallDataNode usb = Assert.Single(record.Install);
                Assert.Equal(new[] { "USB", "Office", "USB001" }, new[] { usb.ConnectionType, usb.PrinterFriendlyName, usb.USBPrinterPort });
                InstallDataNode network = record.LastInstall;
                Assert.Equal(new[] { "WiredNetworking", "uninitialized", "fe80::1", "printer1", "uninitialized" },
                    new[] { network.ConnectionType, network.PrinterFriendlyName, network.IPAddress, network.HostName, network.MACAddress });
                Assert.Null(network.USBPrinterPort);

                installData.Delete();
                Assert.False(installData.Exists());
            }
        }
    }
}
