/*
 * XML-serializable record for one PDU: names and a localization key, assembly and class names,
 * version text, its own ID and type ID, visibility and selection flags, a data path, unmapped
 * child elements and a list of PDUID elements. Most members are attributes; only the last two come
 * from child elements. Every property simply stores its value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using IXVEVO.CommonTypes.CSI;

namespace IXVEVO.InstallConfig.CSI
{
    public class PDUItem
    {
        private string m_name;
        private string m_nameLoc;
        private string m_localizationKey;
        private string m_assemblyName;
        private string m_className;
        private string m_version;
        private string m_datecode;
        /// <summary>
        /// PDUID and PDUTypeID both parse from attribute text; a malformed GUID makes
        /// deserialization fail.
        /// </summary>
        private Guid m_pduID;
        private Guid m_pduTypeID;
        private bool m_customerVisibleAtInstall;
        private bool m_customerVisiblePostInstall;
        private bool m_critical;
        private bool m_selected;
        private bool m_individuallySelectable;
        private bool m_internetComponent;
        private string m_pduDataPath;
        /// <summary>
        /// Typed object rather than a specific node type, so it carries no shape of its own.
        /// </summary>
        private object m_pduElements;
        private bool m_toolbar;
        /// <summary>
        /// Not created here; null until assigned or filled from PDUID elements.
        /// </summary>
        private List<string> m_dependentUponPDU;

        [XmlAttribute]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// NameLoc and LocalizationKey are strings separate from Name; this class does not derive
        /// one from another.
        /// </summary>
        [XmlAttribute]
        public string NameLoc
        {
            get { return m_nameLoc; }
            set { m_nameLoc = value; }
        }

        [XmlAttribute]
        public string LocalizationKey
        {
            get { return m_localizationKey; }
            set { m_localizationKey = value; }
        }

        [XmlAttribute]
        public string AssemblyName
        {
            get { return m_assemblyName; }
            set { m_assemblyName = value; }
        }

        [XmlAttribute]
        public string ClassName
        {
            get { return m_className; }
            set { m_className = value; }
        }

        [XmlAttribute]
        public string Version
        {
            get { return m_version; }
            set { m_version = value; }
        }

        [XmlAttribute]
        public string DateCode
        {
            get { return m_datecode; }
            set { m_datecode = value; }
        }

        [XmlAttribute]
        public Guid PDUID
        {
            get { return m_pduID; }
            set { m_pduID = value; }
        }

        [XmlAttribute]
        public Guid PDUTypeID
        {
            get { return m_pduTypeID; }
            set { m_pduTypeID = value; }
        }

        /// <summary>
        /// Six independent flags, each false when its attribute is absent; none constrains another
        /// here, so for example IsCritical does not force IsSelected.
        /// </summary>
        [XmlAttribute]
        public bool IsCustomerVisibleAtInstall
        {
            get { return m_customerVisibleAtInstall; }
            set { m_customerVisibleAtInstall = value; }
        }

        [XmlAttribute]
        public bool IsCustomerVisiblePostInstall
        {
            get { return m_customerVisiblePostInstall; }
            set { m_customerVisiblePostInstall = value; }
        }

        [XmlAttribute]
        public bool IsCritical
        {
            get { return m_critical; }
            set { m_critical = value; }
        }

        [XmlAttribute]
        public bool IsSelected
        {
            get { return m_selected; }
            set { m_selected = value; }
        }

        [XmlAttribute]
        public bool IsIndividuallySelectable
        {
            get { return m_individuallySelectable; }
            set { m_individuallySelectable = value; }
        }

        [XmlAttribute]
        public bool IsInternetComponent
        {
            get { return m_internetComponent; }
            set { m_internetComponent = value; }
        }

        [XmlAttribute]
        public string PDUDataPath
        {
            get { return m_pduDataPath; }
            set { m_pduDataPath = value; }
        }

        /// <summary>
        /// XmlAnyElement marks this as the target for child elements that no other member claims,
        /// so PDUID elements go to DependentUponPDU rather than here.
        /// </summary>
        [XmlAnyElement]
        public object PDUElements
        {
            get { return m_pduElements; }
            set { m_pduElements = value; }
        }

        [XmlAttribute]
        public bool IsToolbar
        {
            get { return m_toolbar; }
            set { m_toolbar = value; }
        }

        /// <summary>
        /// Each PDUID child element adds one string, in document order. This differs from the PDUID
        /// attribute: the attribute holds this item's own Guid, while these elements are kept as
        /// plain strings and are not parsed as GUIDs.
        /// </summary>
        [XmlElement(ElementName = "PDUID")]
        public List<string> DependentUponPDU
        {
            get { return m_dependentUponPDU; }
            set { m_dependentUponPDU = value; }
        }
    }
}
