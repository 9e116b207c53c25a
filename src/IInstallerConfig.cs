using System.Collections.Generic;

using IXVEVO.CommonTools.CSI;

using IXVEVO.InstallTools.CSI;
using IXVEVO.CommonTypes.CSI;

namespace IXVEVO.InstallConfig.CSI
{
    /// <summary>
    /// Every member but UpdateLocStrings is a getter, so callers cannot swap these lists, though
    /// the returned lists can still be changed in place.
    /// </summary>
    public interface IInstallerConfig
    {
        /* Items Related to Installer Display */
        ProductInformationData ProductInfo { get; }
        InstallationInfoData InstallationInfo { get; }
        List<NavigationPageItem> NavPageItems { get; }
        List<HPLocalizationLanguageType> SupportedLanguages { get; }
        List<SystemConditionItem> SystemConditionItems { get; }
        SystemCheckConditionData SystemCheckConditions { get; }

        /* Items Related to PDUs */
        List<ConnectionItem> ConnectionItems { get; }
        List<PDUEngineItem> PDUEngineItems { get; }
        List<PDUItem> PDUItems { get; }

        // DPS Types and Objects
        CommunicationObjectData CommunicationObjectInfo { get; }

        // These are used for string operations
        void UpdateLocStrings();
        /// <summary>
        /// Read-only here; nothing in this interface sets it or says when it is cleared.
        /// </summary>
        string ValidationErrorMessage { get; }
    }
}
