/*
 * Builds every configuration variation from the base extension XML and the hardware type XML.
 * Softwares that need a newer configurator are dropped, and duplicates are removed. Each remaining
 * software then inherits the hardwares of lower versions, and hardware patterns are optionally
 * split into single versions. Duplicate hardwares and, unless allowed, unauthorized specs are
 * removed. Hardware type names are filled in before the variations are listed. Because the method
 * is not an iterator, all stream reading happens during the call.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using Jalterex.Functional;

using Configuration.Generator.Old;
using Configuration.Generator.Shared.Filters;
using Configuration.Generator.Shared.Inheritors;
using Configuration.Generator.Shared.Mappers;

using log4net;

namespace Configuration.Generator.Shared
{
    public interface IConfigurationVariationGenerator
    {
        IEnumerable<ExistingConfigurationVersion> GenerateConfigurationVariations(Stream baseExtension, Stream hardwareDoc, System.Version configuratorVersion, bool denormalizeHardwares = false, bool allowUnauthorizedSpecs = false);
    }

    public class ConfigurationVariationGenerator(IConfigurationVariationInheritor inheritor, IConfigurationFilter filter, IConfigurationMapper mapper, IHardwareConfigurationProvider hardwareConfigurationProvider) : IConfigurationVariationGenerator
    {
        public IEnumerable<ExistingConfigurationVersion> GenerateConfigurationVariations(Stream baseExtension, Stream hardwareDoc, Version configuratorVersion, bool denormalizeHardwares = false, bool allowUnauthorizedSpecs = false)
        {
            var softwares = (List<XmlModels.Software>)new XmlSerializer(typeof(List<XmlModels.Software>), new XmlRootAttribute("BaseExtension")).Deserialize(baseExtension);
            // Filtering before inheritance means that a software requiring a newer configurator
            // passes none of its hardwares to higher versions. A missing
            // MinimumConfiguratorVersion makes Version.Parse throw.
            var inherited = inheritor.GenerateConfiguration([.. filter.RemoveDuplicateSoftwares(softwares.Where(software => Version.Parse(software.MinimumConfiguratorVersion) <= configuratorVersion))]);
            if (denormalizeHardwares)
            {
                inheritor.DenormalizeHardwares(inherited);
            }

            // Runs after any splitting, so single versions that also appear in inherited patterns
            // are collapsed to one entry.
            filter.RemoveDuplicateHardwares(inherited);
            var hardwares = inherited.SelectMany(software => software.Hardwares).ToList();
            if (!allowUnauthorizedSpecs)
            {
                filter.RemoveUnauthorisedSpecIds(hardwares);
            }

            mapper.MapTypeToVersion(hardwareConfigurationProvider.GetSerializedHardwareTypes(hardwareDoc).Types, hardwares);
            // Entries without a spec come first with SpecId 0, followed by one entry per spec;
            // specs are checked for authorization again unless that is allowed.
            return mapper.MapHardwaresWithoutSpecIdToConfigurationVersions(inherited).Concat(mapper.MapHardwaresWithSpecIdToConfigurationVersions(inherited, allowUnauthorizedSpecs));
        }
    }
}
