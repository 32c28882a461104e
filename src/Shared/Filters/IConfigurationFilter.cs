/*
 * Filters the serialized softwares, hardwares and specs, and the generated configuration versions.
 * A spec counts as authorized only when the extensions service holds a registered key for its id.
 * RemoveUnauthorisedSpecIds and RemoveDuplicateHardwares change the given objects in place, while
 * the other two return new lists.
 */
using Log = log4net.LogManager;
using System.Collections.Generic;
using Configuration.Generator.Shared.XmlModels;
using Configuration.Generator.Old.Spec;
using Configuration.Generator.Shared.Services;
using System;
using Jalterex.Functional;
using Configuration.Generator.Shared.Mappers;
using Configuration.Generator.Old;

namespace Configuration.Generator.Shared.Filters
{
    public interface IConfigurationFilter
    {
        void RemoveUnauthorisedSpecIds(IEnumerable<Hardware> hardwares);
        ICollection<ExistingConfigurationVersion> FilterLowerConfigurationVersions(IEnumerable<ExistingConfigurationVersion> configVersions,
                                                                                   Version version);
        ICollection<Software> RemoveDuplicateSoftwares(IEnumerable<Software> softwares);
        /// <summary>
        /// Removes duplicate hardwares inside the given softwares.
        /// </summary>
        void RemoveDuplicateHardwares(IEnumerable<Software> softwares);
    }

    public class ConfigurationFilter(IExtensionsService extensionsService) : IConfigurationFilter
    {
        public void RemoveUnauthorisedSpecIds(IEnumerable<Hardware> hardwares)
        {
            foreach (var hardware in hardwares)
            {
                // Drops every spec whose id has no registered key.
                hardware.Specs.RemoveAll(spec => extensionsService.CanUse(spec.Id) == null);
            }
        }

        public ICollection<ExistingConfigurationVersion> FilterLowerConfigurationVersions(IEnumerable<ExistingConfigurationVersion> configVersions,
                                                                                          Version version) => configVersions.Where(configVersion => configVersion.Version >= version).ToList();

        /// <summary>
        /// Keeps the first software for each version string, so "1.0" and "1.0.0" count as
        /// different.
        /// </summary>
        public ICollection<Software> RemoveDuplicateSoftwares(IEnumerable<Software> softwares) => softwares.DistinctBy(software => software.Version).ToList();

        public void RemoveDuplicateHardwares(IEnumerable<Software> softwares)
        {
            foreach (var software in softwares)
            {
                // Keeps the first hardware for each version. After inheritance a software's own
                // hardwares come before inherited ones, so its own entry wins.
                software.Hardwares = software.Hardwares.DistinctBy(hardware => hardware.Version).ToList();
            }
        }
    }
}
