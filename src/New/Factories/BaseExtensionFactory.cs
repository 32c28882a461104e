/*
 * Turns a BaseExtension XML element into a model tree of softwares, their hardwares and their
 * specs, with each level built by its own factory through a shared XElementParser. Strict parse
 * methods throw when an attribute is missing or malformed, while loose ones return null for a
 * missing attribute. Every level stores its Add and Remove lists as the same Control XElement
 * instances found in the source tree, not as copies. A software is created before its hardwares so
 * that each hardware can hold a reference back to it.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Configuration.Generator.New.Models;

namespace Configuration.Generator.New.Factories
{
    public interface IBaseExtensionFactory
    {
        BaseExtension BuildBaseExtension(XElement baseExtensionsElement);
    }

    public interface IHardwareFactory
    {
        ICollection<Hardware> BuildHardwares(ICollection<XElement> hardwareElements, Software parentSoftware);
    }

    public interface ISoftwareFactory
    {
        ICollection<Software> BuildSoftwares(ICollection<XElement> softwareElements);
    }

    public interface ISpecFactory
    {
        ICollection<Spec> BuildSpecs(ICollection<XElement> specElements);
    }

    public interface IXElementParser
    {
        string ParseAttributeLoose(XElement element, string attribute);
        string ParseAttributeStrict(XElement element, string attribute);
        ICollection<XElement> ParseElements(XElement element, string elementName);
        ICollection<XElement> ParseElementsElements(XElement element, string firstChildName, string secondChildName);
        int ParseIntStrict(XElement element, string attributeName);
        System.Version ParseVersionStrict(XElement element, string versionAttribute);
        System.Version ParseVersionLoose(XElement element, string versionAttribute);
    }

    public class XElementParser : IXElementParser
    {
        /// <summary>
        /// Returns null when the attribute is absent.
        /// </summary>
        public string ParseAttributeLoose(XElement element, string attribute) => element.Attribute(attribute)?.Value;

        public string ParseAttributeStrict(XElement element, string attribute) =>
            ParseAttributeLoose(element, attribute) ?? throw new System.Xml.XmlException($"Attribute {attribute} is missing on {element.Name}");

        public ICollection<XElement> ParseElements(XElement element, string elementName) => element.Elements(elementName).ToList();

        public ICollection<XElement> ParseElementsElements(XElement element, string firstChildName, string secondChildName) =>
            element.Elements(firstChildName).Elements(secondChildName).ToList();

        /// <summary>
        /// int.Parse throws FormatException or OverflowException on a bad value.
        /// </summary>
        public int ParseIntStrict(XElement element, string attributeName) => int.Parse(ParseAttributeStrict(element, attributeName));

        public System.Version ParseVersionStrict(XElement element, string versionAttribute) => System.Version.Parse(ParseAttributeStrict(element, versionAttribute));

        public System.Version ParseVersionLoose(XElement element, string versionAttribute) =>
            ParseAttributeLoose(element, versionAttribute) is { } version ? System.Version.Parse(version) : null;
    }

    public class SpecFactory(IXElementParser parser) : ISpecFactory
    {
        /// <summary>
        /// Each spec needs an integer Id, which is the value later matched against the selected
        /// spec id.
        /// </summary>
        public ICollection<Spec> BuildSpecs(ICollection<XElement> specElements) => specElements.Select(element => new Spec
        {
            Id = parser.ParseIntStrict(element, "Id"),
            AddItems = parser.ParseElementsElements(element, "Add", "Control"),
            RemoveItems = parser.ParseElementsElements(element, "Remove", "Control")
        }).ToList();
    }

    public class HardwareFactory(IXElementParser parser, ISpecFactory specFactory) : IHardwareFactory
    {
        /// <summary>
        /// Version is kept as the raw string, which may be a comma-separated pattern of several
        /// hardware versions.
        /// </summary>
        public ICollection<Hardware> BuildHardwares(ICollection<XElement> hardwareElements, Software parentSoftware) => hardwareElements.Select(element => new Hardware
        {
            Version = parser.ParseAttributeStrict(element, "Version"),
            Software = parentSoftware,
            Specs = specFactory.BuildSpecs(parser.ParseElements(element, "Spec")),
            AddItems = parser.ParseElementsElements(element, "Add", "Control"),
            RemoveItems = parser.ParseElementsElements(element, "Remove", "Control")
        }).ToList();
    }

    public class SoftwareFactory(IXElementParser parser, IHardwareFactory hardwareFactory) : ISoftwareFactory
    {
        public ICollection<Software> BuildSoftwares(ICollection<XElement> softwareElements) => softwareElements.Select(element =>
        {
            // The software is built first and its Hardwares are filled afterwards, so that
            // HardwareFactory can store this exact instance as each hardware's parent.
            var software = new Software
            {
                Version = parser.ParseVersionStrict(element, "Version"),
                Title = parser.ParseAttributeLoose(element, "Title"),
                MinimumConfiguratorVersion = parser.ParseVersionLoose(element, "MinimumConfiguratorVersion"),
                AddItems = parser.ParseElementsElements(element, "Add", "Control"),
                RemoveItems = parser.ParseElementsElements(element, "Remove", "Control")
            };
            software.Hardwares = hardwareFactory.BuildHardwares(parser.ParseElements(element, "Hardware"), software);
            return software;
        }).ToList();
    }

    public class BaseExtensionFactory(IXElementParser parser, ISoftwareFactory softwareFactory) : IBaseExtensionFactory
    {
        public BaseExtension BuildBaseExtension(XElement baseExtensionsElement) =>
            new() { Softwares = softwareFactory.BuildSoftwares(parser.ParseElements(baseExtensionsElement, "Software")) };
    }
}
