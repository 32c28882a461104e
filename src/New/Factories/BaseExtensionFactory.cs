using System.Collections.Generic;
using System.Xml.Linq;
using Configuration.Generator.New.Models;

namespace Configuration.Generator.New.Factories
{
    /// <summary>
    /// Factories turning parsed XML elements into model objects.
    /// </summary>
    public interface IBaseExtensionFactory
    {
        BaseExtension BuildBaseExtension(XElement baseExtensionsElement);
    }

    public interface IHardwareFactory
    {
        /// <summary>
        /// Hardwares are built in the context of the software that owns them.
        /// </summary>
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

    /// <summary>
    /// Strict methods require the attribute or value, while Loose methods tolerate its absence.
    /// </summary>
    public interface IXElementParser
    {
        string ParseAttributeLoose(XElement element, string attribute);
        string ParseAttributeStrict(XElement element, string attribute);
        ICollection<XElement> ParseElements(XElement element, string elementName);
        /// <summary>
        /// Collects the secondChildName elements found under each firstChildName child.
        /// </summary>
        ICollection<XElement> ParseElementsElements(XElement element, string firstChildName, string secondChildName);
        int ParseIntStrict(XElement element, string attributeName);
        System.Version ParseVersionStrict(XElement element, string versionAttribute);
        System.Version ParseVersionLoose(XElement element, string versionAttribute);
    }
}
