using System.IO;
using System.Reflection;

namespace IXVEVO.InstallConfig.CSI
{
    /// <summary>
    /// Opens the installer configuration read-only, trying in turn an existing custom file, the
    /// name as given, the calling assembly's folder, then that folder's parent.
    /// </summary>
    public class InstallerConfigFileStream
    {
        private InstallerConfigFileName m_configFileName;
        private bool m_invalidCustomInstallerConfigFileNameSpecified = false;

        public InstallerConfigFileStream(InstallerConfigFileName installerConfigFileName)
        {
            ICFileName = installerConfigFileName;
        }

        public Stream GetStream()
        {
            string fileName = ICFileName.DefaultFileName;

            if (!string.IsNullOrEmpty(ICFileName.CustomFileName))
            {
                if (File.Exists(ICFileName.CustomFileName))
                {
                    fileName = ICFileName.CustomFileName;
                }
                else
                {
                    // A missing custom file does not throw: the default name is used and the flag
                    // lets callers report it.
                    InvalidCustomICFileName = true;
                }
            }

            // If it doesn't exist, check again in the same path that the exe is in
            // this is more apparent on windows 8/6.2 os, where the current
            // directory isn't the same path as the running exe, in some cases
            // specifically by products that use this driver package with their
            // drivers in the driver partition of some hardware.
            if (!File.Exists(fileName))
            {
                // GetCallingAssembly is the assembly whose code called GetStream, so routing the
                // call through another assembly changes which folder is searched.
                string productDirectory = Assembly.GetCallingAssembly().Location;
                fileName = Path.Combine(Path.GetDirectoryName(productDirectory), fileName);
                if (!File.Exists(fileName))
                {
                    // Uses the folder already joined above, so the search goes exactly one level
                    // up from the assembly's folder.
                    DirectoryInfo parent = Directory.GetParent(Path.GetDirectoryName(fileName));
                    if (parent != null)
                    {
                        // Only the default name is tried here. Example: with the assembly in
                        // C:\App\bin this tries C:\App\InstallerConfig.xml.
                        string trypath = Path.Combine(parent.FullName, ICFileName.DefaultFileName);
                        if (File.Exists(trypath))
                        {
                            fileName = trypath;
                        }
                    }
                }
            }

            // If no candidate exists, this throws FileNotFoundException for the path beside the
            // assembly; FileShare.Read lets other readers open the file at the same time.
            return new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public InstallerConfigFileName ICFileName { get => m_configFileName; private set => m_configFileName = value; }
        public bool InvalidCustomICFileName { get => m_invalidCustomInstallerConfigFileNameSpecified; private set => m_invalidCustomInstallerConfigFileNameSpecified = value; }
    }
}
