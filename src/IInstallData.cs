/*
 * Contract for an install data record: create or store it from printer and port details, load it
 * from a named file, test for it, delete it, and expose its file name and argument string.
 */
using System;
using IXVEVO.CommonTypes.CSI;
using IXVEVO.CommonTools.CSI;

namespace IXVEVO.InstallConfig.CSI
{
    public interface IInstallData
    {
        /* These have no String version */
        void CreateData(DeviceConnectionType deviceConnectionType, Installer_NetworkPrinter networkPrinter, string printerPortName, string printerFriendlyName);
        InstallDataXML Deserialize(string fileName);
        bool Exists();
        void Delete();

        /* Referenced  */
        string InstallDataFileName { get; }
        string InstallDataArguments { get; }

        void Store(string printDriverModelName, string printPortName, string printerFriendlyName);
    }
}
