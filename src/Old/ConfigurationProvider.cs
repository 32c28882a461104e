/*
 * Holds the list of configuration variations, each a software, hardware and optional spec
 * combination, and builds the final configuration for the one that is selected.
 * InitializeExistingConfigurations fills that list through the variation generator from the base
 * extension and hardware files. InitializeTransform parses the same base extension into the model
 * that the compiler uses. InitializeDocuments loads the base, collections and lists XML. Provide
 * needs all three initializers to have run, plus SetCurrentConfigurationByIdentity, which marks
 * one variation as selected and stores the device features that Provide filters by.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

using Jalterex.Functional;

using Configuration.Generator.New;
using Configuration.Generator.New.Factories;
using Configuration.Generator.Old.Spec;
using Configuration.Generator.Shared;
using Configuration.Generator.Shared.Filters;
using Configuration.Generator.Shared.Inheritors;
using Configuration.Generator.Shared.Mappers;
using Configuration.Generator.Shared.Services;
using Configuration.Generator.Shared.XmlModels;
using log4net;

namespace Configuration.Generator.Old
{
    /// <summary>
    /// Provider configuration in System.
    /// </summary>
    public interface IConfigurationProvider
    {
        /// <summary>
        /// Provides configuration of current session.
        /// </summary>
        /// <returns>
        /// Configuration of current session in sir control file
        /// format <see cref="Shared.XmlModels.Configuration"/>.
        /// </returns>
        Result<Shared.XmlModels.Configuration> Provide();

        /// <summary>
        /// Unselects all configurations.
        /// </summary>
        void UnSelectAllConfigurations();

        /// <summary>
        /// Sets current configuration to device from configuration identity.
        /// </summary>
        /// <param name="deviceConfigurationIdentity">
        /// The device configuration identity.
        /// </param>
        /// <param name="deviceAvailableFeatures">The device available features.</param>
        /// <returns>
        /// The <see cref="ExistingConfigurationVersion" />.
        /// </returns>
        Result<ExistingConfigurationVersion> SetCurrentConfigurationByIdentity(Guid deviceConfigurationIdentity, FeatureCollection deviceAvailableFeatures);

        /// <summary>
        /// Gets the supported configuration version from device information.
        /// </summary>
        /// <param name="infoConfigurationVersion">The information configuration version.</param>
        /// <param name="infoHwVersion">The information hw version.</param>
        /// <param name="infoSpecId">The information spec id.</param>
        /// <returns>
        /// The <see cref="ExistingConfigurationVersion" />.
        /// </returns>
        Result<ExistingConfigurationVersion> GetSupportedConfigurationVersion(
            string infoConfigurationVersion,
            string infoHwVersion,
            int infoSpecId);

        /// <summary>
        /// Gets the existing configuration versions.
        /// </summary>
        /// <value>
        /// The existing configuration versions.
        /// </value>
        ObservableCollection<ExistingConfigurationVersion> ExistingConfigurationVersions { get; }

        /// <summary>
        /// Gets or sets the configurator version.
        /// </summary>
        /// <value>
        /// The configurator version.
        /// </value>
        Version ConfiguratorVersion { get; set; }

        /// <summary>
        /// Initializes the transform.
        /// </summary>
        void InitializeTransform();

        /// <summary>
        /// Initializes the existing configurations.
        /// </summary>
        void InitializeExistingConfigurations(bool denormalizeHardwares = false, bool allowUnauthorizedSpecs = false);

        /// <summary>
        /// Initializes the documents.
        /// </summary>
        void InitializeDocuments();
    }

    public class ConfigurationProvider(IConfigurationSettings settings, IExtensionsService extensionsService) : IConfigurationProvider
    {
        /// <summary>
        /// Stateless helpers shared by every instance.
        /// </summary>
        private static readonly New.Interpreters.HardwareVersionInterpreter HardwareVersionInterpreter = new();
        private static readonly XElementParser Parser = new();
        /// <summary>
        /// Used only to choose a supported version; the generator builds its own filter over the
        /// same extensions service, so spec authorization follows the same registered keys.
        /// </summary>
        private readonly ConfigurationFilter filter = new(extensionsService);
        private readonly ConfigurationCompiler compiler = new(new ConfigurationFormatter(), HardwareVersionInterpreter);
        private readonly BaseExtensionFactory baseExtensionFactory = new(Parser, new SoftwareFactory(Parser, new HardwareFactory(Parser, new SpecFactory(Parser))));
        private readonly ConfigurationVariationGenerator generator = new(new ConfigurationVariationInheritor(HardwareVersionInterpreter), new ConfigurationFilter(extensionsService),
            new ConfigurationMapper(extensionsService), new HardwareConfigurationProvider());
        /// <summary>
        /// Null until InitializeDocuments runs.
        /// </summary>
        private XDocument baseDocument, collectionsDocument, listsDocument;
        /// <summary>
        /// Null until InitializeTransform runs.
        /// </summary>
        private New.Models.BaseExtension baseExtension;
        /// <summary>
        /// Set only by SetCurrentConfigurationByIdentity and read by Provide when it drops elements
        /// by feature.
        /// </summary>
        private FeatureCollection features;

        /// <summary>
        /// The same collection instance is kept for the provider's lifetime and is cleared and
        /// refilled in place, so observers bound to it see the changes.
        /// </summary>
        public ObservableCollection<ExistingConfigurationVersion> ExistingConfigurationVersions { get; } = new();

        public Version ConfiguratorVersion { get => settings.ConfiguratorVersion; set => settings.ConfiguratorVersion = value; }

        public Result<Shared.XmlModels.Configuration> Provide()
        {
            // Takes the first selected entry. SetCurrentConfigurationByIdentity leaves exactly one
            // selected, but IsSelected is publicly settable.
            var selected = ExistingConfigurationVersions.FirstOrDefault(version => version.IsSelected);
            if (selected == null)
            {
                return Result<Shared.XmlModels.Configuration>.Failure("No configuration version is selected");
            }

            // Works on a deep copy so the loaded base document stays unchanged and Provide can run
            // repeatedly.
            var root = new XElement(baseDocument.Root);
            var (addItems, removeItems) = compiler.CollectAddRemoveItems(compiler.FilterValidSoftwares(baseExtension.Softwares, selected.Version, ConfiguratorVersion), selected.Hardware.Version, selected.SpecId);
            // Guid elements are gathered before any items are added, then replaced by the
            // deduplicated add items, then removed by the remove items. Because removal acts on
            // the returned replacements, an element that is both added and removed ends up
            // removed.
            compiler.RemoveElements(compiler.AddElements([.. root.Descendants().Where(element => element.Attribute("Guid") != null)], compiler.SimplifyAddItems(addItems)), removeItems);
            compiler.AddHeaderElements(root, selected.Software.Version, selected.Software.Title, selected.Software.MinimumConfiguratorVersion, selected.Hardware.Version, selected.Hardware.Type, selected.SpecId);
            // Collections and lists are appended after Guid processing, so add and remove items
            // never touch them, but the feature and placeholder passes below still apply to them.
            compiler.AddCollectionsAndLists(root, collectionsDocument.Root, listsDocument.Root);
            // Requires features to have been set; every element whose Feature is not in the
            // device's list is dropped.
            compiler.RemoveElementsIfFeaturesDoNotMatch(root, features);
            compiler.RemovePlaceholdersAndComments(root);
            return Result<Shared.XmlModels.Configuration>.Success(new(root));
        }

        public void UnSelectAllConfigurations()
        {
            foreach (var version in ExistingConfigurationVersions)
            {
                version.IsSelected = false;
            }
        }

        public Result<ExistingConfigurationVersion> SetCurrentConfigurationByIdentity(Guid deviceConfigurationIdentity, FeatureCollection deviceAvailableFeatures)
        {
            // On an unknown identity, the current selection and features are left as they were.
            var version = ExistingConfigurationVersions.FirstOrDefault(existing => existing.Identity == deviceConfigurationIdentity);
            if (version == null)
            {
                return Result<ExistingConfigurationVersion>.Failure("Unknown configuration identity");
            }

            UnSelectAllConfigurations();
            version.IsSelected = true;
            features = deviceAvailableFeatures;
            return Result<ExistingConfigurationVersion>.Success(version);
        }

        public Result<ExistingConfigurationVersion> GetSupportedConfigurationVersion(
            string infoConfigurationVersion,
            string infoHwVersion,
            int infoSpecId) =>
            filter.FilterLowerConfigurationVersions(ExistingConfigurationVersions.Where(version => version.Hardware.Version == infoHwVersion && version.SpecId == infoSpecId), Version.Parse(infoConfigurationVersion))
                .MinBy(version => version.Version) is { } supported
                ? Result<ExistingConfigurationVersion>.Success(supported)
                : Result<ExistingConfigurationVersion>.Failure("No configuration version is supported");

        public void InitializeTransform() => baseExtension = baseExtensionFactory.BuildBaseExtension(XElement.Load(settings.BaseExtensionPath));

        public void InitializeExistingConfigurations(bool denormalizeHardwares = false, bool allowUnauthorizedSpecs = false)
        {
            using var baseExtensionStream = File.OpenRead(settings.BaseExtensionPath);
            using var hardwareStream = File.OpenRead(settings.HardwarePath);
            // The list is cleared before generation runs, so if generation throws, it stays empty.
            ExistingConfigurationVersions.Clear();
            foreach (var version in generator.GenerateConfigurationVariations(baseExtensionStream, hardwareStream, ConfiguratorVersion, denormalizeHardwares, allowUnauthorizedSpecs))
            {
                ExistingConfigurationVersions.Add(version);
            }
        }

        public void InitializeDocuments()
        {
            baseDocument = XDocument.Load(settings.BasePath);
            collectionsDocument = XDocument.Load(settings.CollectionsPath);
            listsDocument = XDocument.Load(settings.ListsPath);
        }
    }

    public interface IHardwareConfigurationProvider
    {
        HardwareVersionTypes GetSerializedHardwareTypes(Stream stream);
    }

    public class HardwareConfigurationProvider : IHardwareConfigurationProvider
    {
        /// <summary>
        /// Deserializes the hardware type list with XmlSerializer, reading the stream from its
        /// current position.
        /// </summary>
        public HardwareVersionTypes GetSerializedHardwareTypes(Stream stream) => (HardwareVersionTypes)new XmlSerializer(typeof(HardwareVersionTypes)).Deserialize(stream);
    }

    public record ExistingConfigurationVersion(Software Software, Hardware Hardware, int SpecId = 0)
    {
        public bool IsSelected { get; set; }

        /// <summary>
        /// Parsed from the software's version string on every read; a malformed string throws.
        /// </summary>
        public Version Version => Version.Parse(Software.Version);

        /// <summary>
        /// Hashes "softwareVersion/hardwareVersion/specId" with MD5 into 16 bytes, which form the
        /// Guid. The same combination therefore always gets the same identity, for example
        /// "1.2/A/0" for an entry without a spec.
        /// </summary>
        public Guid Identity => new(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes($"{Software.Version}/{Hardware.Version}/{SpecId}")));
    }

    /// <summary>
    /// Feature numbers a device supports, matched against elements' Feature attributes in Provide.
    /// </summary>
    public class FeatureCollection : Collection<int>
    {
    }
}
