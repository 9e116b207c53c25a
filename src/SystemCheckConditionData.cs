/*
 * Groups system check conditions into three lists of SystemCheckConditionItem: block, supported
 * and minimum-only.
 */
using System.Collections.Generic;
using IXVEVO.CommonTypes.CSI;
using IXVEVO.CommonTools.CSI;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Schema;
using IXVEVO.XMLSchemaObjects.CSI;

namespace IXVEVO.InstallConfig.CSI
{
    public class SystemCheckConditionData
    {
        /// <summary>
        /// None of the three lists is created here; each is null until set.
        /// </summary>
        List<SystemCheckConditionItem> m_blockConditions;
        List<SystemCheckConditionItem> m_supportedConditions;
        List<SystemCheckConditionItem> m_minimumOnlyConditions;

        /// <summary>
        /// Public name spelled BlockCondtions; callers and any serialized form use that exact
        /// spelling.
        /// </summary>
        public List<SystemCheckConditionItem> BlockCondtions
        {
            get { return m_blockConditions; }
            set { m_blockConditions = value; }
        }

        public List<SystemCheckConditionItem> SupportedConditions
        {
            get { return m_supportedConditions; }
            set { m_supportedConditions = value; }
        }

        public List<SystemCheckConditionItem> MinimumOnlyConditions
        {
            get { return m_minimumOnlyConditions; }
            set { m_minimumOnlyConditions = value; }
        }
    }
}
