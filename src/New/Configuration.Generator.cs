using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Configuration.Generator.New
{
    /// <summary>
    /// Builds a configuration document by adding and removing XML elements on a base root.
    /// </summary>
    public interface IConfigurationCompiler
    {
        void AddCollectionsAndLists(XElement baseRoot, XElement collectionsRoot, XElement listsRoot);
        void AddHeaderElements(XElement baseRoot, string softwareVersion, string title, string minimumConfiguratorVersion, string hardwareVersion, string fmType, int specId);
        ICollection<XElement> AddElements(ICollection<XElement> guidElements, ICollection<XElement> addElements);
        (ICollection<XElement>, ICollection<XElement>) CollectAddRemoveItems(IEnumerable<Models.Software> softwares, string hardwareVersion, int specId);
        /// <summary>
        /// Filters the given softwares against both a software version and a configurator version.
        /// </summary>
        ICollection<Models.Software> FilterValidSoftwares(ICollection<Models.Software> softwares, System.Version softwareVersion, System.Version configuratorVersion);
        void RemoveElements(ICollection<XElement> guidElements, ICollection<XElement> removeElements);
        /// <summary>
        /// Removes elements from the base root when they do not match the given feature numbers.
        /// </summary>
        void RemoveElementsIfFeaturesDoNotMatch(XElement baseRoot, ICollection<int> features);
        void RemovePlaceholdersAndComments(XElement baseRoot);
        ICollection<XElement> SimplifyAddItems(ICollection<XElement> addItems);
    }

    /// <summary>
    /// Indexes and merges XML elements by attribute values.
    /// </summary>
    public interface IConfigurationFormatter
    {
        void MatchAndAddElements(ICollection<XElement> subjectCollection, Dictionary<string, XElement> searchDictionary, string attributeName);
        /// <summary>
        /// Keys children named arrayElementName by the value of keyAttribute, so two children
        /// sharing a key value cannot both be kept in one dictionary.
        /// </summary>
        Dictionary<string, XElement> ParseChildrenToDictionary(XElement rootElement, string arrayElementName, string keyAttribute);
        /// <summary>
        /// Only descendants carrying every attribute in requiredAttributes are meant to be grouped.
        /// </summary>
        Dictionary<string, List<XElement>> ParseDescendantNodes(XElement rootElement, params string[] requiredAttributes);
    }

    public interface IConfigurationParser
    {
        /// <summary>
        /// Each tuple holds a hardware version, two version bounds and the softwares tied to them.
        /// </summary>
        IEnumerable<Tuple<string, System.Version, System.Version, IEnumerable<Models.Software>>> ParseHardwareInheritanceHierarchy(IEnumerable<Models.Software> softwares, string subjectHardwareVersion);
        string[] ParseHardwareOptions(XElement element);
    }

    /// <summary>
    /// Paths to the XML sources and the configurator version used for filtering.
    /// </summary>
    public interface IConfigurationSettings
    {
        string BaseExtensionPath { get; set; }
        string BasePath { get; set; }
        string CollectionsPath { get; set; }
        string HardwarePath { get; set; }
        string ListsPath { get; set; }
        System.Version ConfiguratorVersion { get; set; }
    }
}
