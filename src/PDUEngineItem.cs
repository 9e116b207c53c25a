/*
 * XML-serializable record naming an engine: a display name, assembly and class names, version and
 * date code kept as text, and a type GUID, all mapped as attributes.
 */
using System;
using System.Xml.Serialization;

namespace IXVEVO.InstallConfig.CSI
{
    public class PDUEngineItem
    {
        private string m_name;
        private string m_assemblyName;
        private string m_className;
        private string m_version;
        private string m_datecode;
        /// <summary>
        /// Attribute text must parse as a GUID, otherwise deserialization fails.
        /// </summary>
        private Guid m_pduTypeID;

        [XmlAttribute]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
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

        /// <summary>
        /// Version and DateCode stay strings; nothing here parses or compares them.
        /// </summary>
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
        public Guid PDUTypeID
        {
            get { return m_pduTypeID; }
            set { m_pduTypeID = value; }
        }
    }
}
