/*
 * Shapes for XmlSerializer. Configuration wraps a generated root element. Software, Hardware and
 * Spec map XML attributes and repeated Hardware and Spec child elements, and keep version strings
 * unparsed. HardwareVersionTypes maps a list of Type elements, each pairing a hardware version
 * with a name.
 */
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels
{
    public record Configuration(XElement Root);

    public record Software
    {
        [XmlAttribute]
        public string Version { get; set; }

        [XmlAttribute]
        public string Title { get; set; }

        [XmlAttribute]
        public string MinimumConfiguratorVersion { get; set; }

        [XmlElement("Hardware")]
        public List<Hardware> Hardwares { get; set; }
    }

    public record Hardware
    {
        [XmlAttribute]
        public string Version { get; set; }

        [XmlElement("Spec")]
        public List<Spec> Specs { get; set; }

        /// <summary>
        /// XmlSerializer skips this property, so any value comes from code rather than from the
        /// Hardware element.
        /// </summary>
        [XmlIgnore]
        public string Type { get; set; }
    }

    public class Spec
    {
        [XmlAttribute]
        public int Id { get; set; }
    }

    public class HardwareVersionTypes
    {
        [XmlElement("Type")]
        public List<HardwareVersionType> Types { get; set; }
    }

    public class HardwareVersionType
    {
        [XmlAttribute]
        public string Version { get; set; }

        [XmlAttribute]
        public string Name { get; set; }
    }
}
