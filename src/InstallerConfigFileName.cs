/*
 * Holds the two config file name choices: a fixed default name and an optional custom name read
 * from the install options under the key InstallerConfigFileName.
 */
using IXVEVO.CommonTools.CSI;

namespace IXVEVO.InstallConfig.CSI
{
    public class InstallerConfigFileName
    {
        private string m_customFileName = null;
        private string m_defaultFileName = null;
        public InstallerConfigFileName(IInstallOptions installOptions)
        {
            DefaultFileName = "InstallerConfig.xml";

            if (!installOptions.IsInitialized)
            {
                installOptions.Initialize();
            }

            // Rechecked after Initialize; if the options still report uninitialized,
            // CustomFileName stays null, which InstallerConfigFileStream treats the same as having
            // no custom name.
            if (installOptions.IsInitialized)
            {
                CustomFileName = installOptions.GetOption("InstallerConfigFileName");
            }
        }

        public string CustomFileName { get => m_customFileName; set => m_customFileName = value; }
        public string DefaultFileName { get => m_defaultFileName; set => m_defaultFileName = value; }
    }
}
