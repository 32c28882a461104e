/*
 * Builds a device configuration XML tree from a base document by applying add and remove Control
 * elements gathered from software, hardware and spec extensions. ConfigurationParser and
 * ConfigurationCompiler both use the hardware version interpreter to test whether a hardware
 * version pattern covers a concrete version. The compiler uses the formatter to find elements that
 * carry a Feature attribute. Several compiler steps change the XElement trees they receive in
 * place instead of returning new ones, so the order in which a caller runs them decides the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Configuration.Generator.New
{
    public interface IConfigurationCompiler
    {
        void AddCollectionsAndLists(XElement baseRoot, XElement collectionsRoot, XElement listsRoot);
        void AddHeaderElements(XElement baseRoot, string softwareVersion, string title, string minimumConfiguratorVersion, string hardwareVersion, string fmType, int specId);
        ICollection<XElement> AddElements(ICollection<XElement> guidElements, ICollection<XElement> addElements);
        (ICollection<XElement>, ICollection<XElement>) CollectAddRemoveItems(IEnumerable<Models.Software> softwares, string hardwareVersion, int specId);
        ICollection<Models.Software> FilterValidSoftwares(ICollection<Models.Software> softwares, System.Version softwareVersion, System.Version configuratorVersion);
        void RemoveElements(ICollection<XElement> guidElements, ICollection<XElement> removeElements);
        void RemoveElementsIfFeaturesDoNotMatch(XElement baseRoot, ICollection<int> features);
        void RemovePlaceholdersAndComments(XElement baseRoot);
        ICollection<XElement> SimplifyAddItems(ICollection<XElement> addItems);
    }

    public interface IConfigurationFormatter
    {
        void MatchAndAddElements(ICollection<XElement> subjectCollection, Dictionary<string, XElement> searchDictionary, string attributeName);
        Dictionary<string, XElement> ParseChildrenToDictionary(XElement rootElement, string arrayElementName, string keyAttribute);
        Dictionary<string, List<XElement>> ParseDescendantNodes(XElement rootElement, params string[] requiredAttributes);
    }

    public interface IConfigurationParser
    {
        IEnumerable<Tuple<string, System.Version, System.Version, IEnumerable<Models.Software>>> ParseHardwareInheritanceHierarchy(IEnumerable<Models.Software> softwares, string subjectHardwareVersion);
        string[] ParseHardwareOptions(XElement element);
    }

    public interface IConfigurationSettings
    {
        string BaseExtensionPath { get; set; }
        string BasePath { get; set; }
        string CollectionsPath { get; set; }
        string HardwarePath { get; set; }
        string ListsPath { get; set; }
        System.Version ConfiguratorVersion { get; set; }
    }

    public class ConfigurationParser(Interpreters.IHardwareVersionInterpreter hardwareVersionInterpreter) : IConfigurationParser
    {
        /// <summary>
        /// Flattens the hardwares of all softwares and keeps those whose comma-separated pattern
        /// has a piece equal to the subject version. It then groups them by their raw pattern
        /// string and returns the pattern with the lowest and highest software version that
        /// declares it, plus those softwares. Example: pattern "A,B" under softwares 1.0 and 1.2,
        /// subject "B", gives ("A,B", 1.0, 1.2, [1.0, 1.2]). Each hardware's Software
        /// back-reference must be set.
        /// </summary>
        public IEnumerable<Tuple<string, System.Version, System.Version, IEnumerable<Models.Software>>> ParseHardwareInheritanceHierarchy(IEnumerable<Models.Software> softwares, string subjectHardwareVersion) =>
            softwares.SelectMany(software => software.Hardwares)
                .Where(hardware => hardwareVersionInterpreter.ParseHardwareVersions(hardware.Version).Contains(subjectHardwareVersion))
                .GroupBy(hardware => hardware.Version, hardware => hardware.Software)
                .Select(group => Tuple.Create(group.Key, group.Min(software => software.Version), group.Max(software => software.Version), group.AsEnumerable()));

        /// <summary>
        /// Splits the Options attribute on commas, so "x,y" gives ["x", "y"]; a missing attribute
        /// gives an empty array.
        /// </summary>
        public string[] ParseHardwareOptions(XElement element) => element.Attribute("Options")?.Value.Split(',') ?? [];
    }

    public class ConfigurationFormatter : IConfigurationFormatter
    {
        public void MatchAndAddElements(ICollection<XElement> subjectCollection, Dictionary<string, XElement> searchDictionary, string attributeName)
        {
            foreach (var subject in subjectCollection)
            {
                // Looks up each subject's attribute value in the dictionary and appends a deep
                // copy of the match, so the dictionary's element stays in its own tree. An unknown
                // key throws KeyNotFoundException.
                subject.Add(new XElement(searchDictionary[subject.Attribute(attributeName).Value]));
            }
        }

        public Dictionary<string, XElement> ParseChildrenToDictionary(XElement rootElement, string arrayElementName, string keyAttribute) =>
            rootElement.Elements(arrayElementName).ToDictionary(element => element.Attribute(keyAttribute).Value);

        public Dictionary<string, List<XElement>> ParseDescendantNodes(XElement rootElement, params string[] requiredAttributes) =>
            rootElement.Descendants().Where(element => requiredAttributes.All(attribute => element.Attribute(attribute) != null))
                .GroupBy(element => element.Name.LocalName).ToDictionary(group => group.Key, group => group.ToList());
    }

    public class ConfigurationCompiler(IConfigurationFormatter formatter, Interpreters.IHardwareVersionInterpreter hardwareVersionInterpreter) : IConfigurationCompiler
    {
        public void AddCollectionsAndLists(XElement baseRoot, XElement collectionsRoot, XElement listsRoot) => baseRoot.Add(collectionsRoot, listsRoot);

        /// <summary>
        /// AddFirst puts the six header elements at the start of the root in the listed order,
        /// ahead of any existing children.
        /// </summary>
        public void AddHeaderElements(XElement baseRoot, string softwareVersion, string title, string minimumConfiguratorVersion, string hardwareVersion, string fmType, int specId) =>
            baseRoot.AddFirst(new XElement("SoftwareVersion", softwareVersion), new XElement("Title", title), new XElement("MinimumConfiguratorVersion", minimumConfiguratorVersion),
                new XElement("HardwareVersion", hardwareVersion), new XElement("FmType", fmType), new XElement("SpecId", specId));

        /// <summary>
        /// For each Guid element, the first add element with the same Guid replaces it in its tree
        /// with a deep copy, and the copy takes its place in the returned list. Returning the copy
        /// matters because the original is detached after ReplaceWith, and later steps must act on
        /// nodes that are still in the tree. ToList forces every replacement to happen at once.
        /// Duplicate Guids among the add elements should be collapsed first by SimplifyAddItems.
        /// </summary>
        public ICollection<XElement> AddElements(ICollection<XElement> guidElements, ICollection<XElement> addElements) => guidElements.Select(element =>
        {
            var addElement = addElements.FirstOrDefault(add => add.Attribute("Guid").Value == element.Attribute("Guid").Value);
            if (addElement == null)
            {
                return element;
            }

            var copy = new XElement(addElement);
            element.ReplaceWith(copy);
            return copy;
        }).ToList();

        public (ICollection<XElement>, ICollection<XElement>) CollectAddRemoveItems(IEnumerable<Models.Software> softwares, string hardwareVersion, int specId)
        {
            // Orders softwares by ascending version and, for each one, lists the software, then
            // each matching hardware followed by its specs with the given id. Example: S1.0 with H
            // and spec 5, then S1.1, with specId 5, gives [S1.0, H, Spec5, S1.1]. Items therefore
            // run from lowest to most specific, which SimplifyAddItems relies on to let later
            // entries win.
            var extensions = softwares.OrderBy(software => software.Version).SelectMany(software => software.Hardwares
                .Where(hardware => hardwareVersionInterpreter.ParseHardwareVersions(hardware.Version).Contains(hardwareVersion))
                .SelectMany(hardware => hardware.Specs.Where(spec => spec.Id == specId).Prepend<Models.Extension>(hardware))
                .Prepend(software)).ToList();
            return (extensions.SelectMany(extension => extension.AddItems).ToList(), extensions.SelectMany(extension => extension.RemoveItems).ToList());
        }

        public ICollection<Models.Software> FilterValidSoftwares(ICollection<Models.Software> softwares, System.Version softwareVersion, System.Version configuratorVersion) =>
            softwares.Where(software => software.Version <= softwareVersion && software.MinimumConfiguratorVersion <= configuratorVersion).ToList();

        public void RemoveElements(ICollection<XElement> guidElements, ICollection<XElement> removeElements) =>
            guidElements.Where(element => removeElements.Any(remove => remove.Attribute("Guid").Value == element.Attribute("Guid").Value)).Remove();

        public void RemoveElementsIfFeaturesDoNotMatch(XElement baseRoot, ICollection<int> features) =>
            formatter.ParseDescendantNodes(baseRoot, "Feature").Values.SelectMany(elements => elements).Where(element => !features.Contains((int)element.Attribute("Feature"))).Remove();

        public void RemovePlaceholdersAndComments(XElement baseRoot) =>
            baseRoot.DescendantNodes().Where(node => node is XComment or XElement { Name.LocalName: "Placeholder" }).Remove();

        /// <summary>
        /// Keeps one add item per Guid, the last one in input order, while GroupBy keeps the order
        /// in which each Guid first appears. Example: [X from 1.0, Y, X from 1.1] gives [X from
        /// 1.1, Y].
        /// </summary>
        public ICollection<XElement> SimplifyAddItems(ICollection<XElement> addItems) => addItems.GroupBy(add => add.Attribute("Guid").Value).Select(group => group.Last()).ToList();
    }

    public class ConfigurationSettings : IConfigurationSettings
    {
        public string BaseExtensionPath { get; set; }

        public string BasePath { get; set; }

        public string CollectionsPath { get; set; }

        public string HardwarePath { get; set; }

        public string ListsPath { get; set; }

        public System.Version ConfiguratorVersion { get; set; }
    }
}
