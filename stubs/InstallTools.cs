// Stand-in for IXVEVO.InstallTools.CSI, a library of the same product that can't be had here:
// the system condition items and a condition checker. The checker decides a condition on what
// .NET reports for this machine: OS platform (System.PlatformID as a number) and version,
// architecture, RAM and free disk space (both in MB). The Windows-only fields (suite mask,
// product type, service pack), the language and the screen resolution are not checked.
using System;
using System.Collections.Generic;
using System.IO;

using IXVEVO.CommonTypes.CSI;

namespace IXVEVO.InstallTools.CSI
{
    public class SystemConditionItem
    {
        public string Name { get; set; }
        public int? CurrentOSPlatform { get; set; }
        public int? CurrentOSVersionMajor { get; set; }
        public int? CurrentOSVersionMinor { get; set; }
        public int? CurrentOSVersionSuiteMask { get; set; }
        public int? CurrentOSVersionProductType { get; set; }
        public int? CurrentOSVersionServicePack { get; set; }
        public int? MinOSVersionMajor { get; set; }
        public int? MinOSVersionMinor { get; set; }
        public int? MinOSVersionProductType { get; set; }
        public int? MinOSVersionServicePack { get; set; }
        public SystemArchitectureType? CurrentArchitecture { get; set; }
        public HPLocalizationLanguageType? CurrentLanguage { get; set; }
        public int? MinRAM { get; set; }
        public int? MinDiskSpace { get; set; }
        public IntPair MinScreenRes { get; set; }
    }

    public interface IConditionChecker
    {
        void AddConditions(List<SystemConditionItem> conditions);
        bool EvaluateExpression(string expression);
    }

    /// <summary>An expression names a condition added before; an unknown name is false.</summary>
    public class ConditionChecker : IConditionChecker
    {
        private const long BytesPerMB = 1024 * 1024;
        private readonly Dictionary<string, SystemConditionItem> m_conditions = new Dictionary<string, SystemConditionItem>();

        public void AddConditions(List<SystemConditionItem> conditions)
        {
            foreach (SystemConditionItem condition in conditions)
            {
                m_conditions[condition.Name] = condition;
            }
        }

        public bool EvaluateExpression(string expression)
        {
            SystemConditionItem condition;
            if (!m_conditions.TryGetValue(expression.Trim(), out condition))
            {
                return false;
            }

            OperatingSystem os = Environment.OSVersion;
            Version minVersion = new Version(condition.MinOSVersionMajor ?? 0, condition.MinOSVersionMinor ?? 0);
            return (condition.CurrentOSPlatform == null || condition.CurrentOSPlatform == (int)os.Platform)
                && (condition.CurrentOSVersionMajor == null || condition.CurrentOSVersionMajor == os.Version.Major)
                && (condition.CurrentOSVersionMinor == null || condition.CurrentOSVersionMinor == os.Version.Minor)
                && new Version(os.Version.Major, os.Version.Minor) >= minVersion
                && (condition.CurrentArchitecture == null || ArchitectureHolds(condition.CurrentArchitecture.Value))
                && (condition.MinRAM == null || GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / BytesPerMB >= condition.MinRAM)
                && (condition.MinDiskSpace == null || FreeDiskSpaceMB() >= condition.MinDiskSpace);
        }

        private static bool ArchitectureHolds(SystemArchitectureType architecture)
        {
            switch (architecture)
            {
                case SystemArchitectureType.Sys32Bit:
                    return !Environment.Is64BitOperatingSystem;
                case SystemArchitectureType.Sys64Bit:
                    return Environment.Is64BitOperatingSystem;
                default:
                    return true;
            }
        }

        private static long FreeDiskSpaceMB()
        {
            string root = Path.GetPathRoot(Directory.GetCurrentDirectory());
            return new DriveInfo(root).AvailableFreeSpace / BytesPerMB;
        }
    }
}
