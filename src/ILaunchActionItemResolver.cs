/*
 * Contract for turning a launch action config item into a URL string.
 */
using IXVEVO.XMLSchemaObjects.CSI;

namespace IXVEVO.InstallConfig.CSI
{
    public interface ILaunchActionItemResolver
    {
        string ResolveUrl(cfgLaunchActionItem cfgLaunchItem);
    }
}
