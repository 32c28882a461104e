/*
 * Turns softwares into configuration version entries: one entry per software-hardware pair with
 * SpecId 0, and one per authorized spec of each hardware. It also fills each hardware's Type from
 * the first hardware type whose version string equals the hardware's; for example, types {"A":
 * "X"} give hardware "A" the type "X" and hardware "B" a null type.
 */
using System.Collections.Generic;

using Configuration.Generator.Old;
using Configuration.Generator.Shared.XmlModels;
using System.Xml.XPath;
using Jalterex.Functional;

namespace Configuration.Generator.Shared.Mappers
{
    public interface IConfigurationMapper
    {
        ICollection<ExistingConfigurationVersion> MapHardwaresWithoutSpecIdToConfigurationVersions(IEnumerable<Software> softwares);
        ICollection<ExistingConfigurationVersion> MapHardwaresWithSpecIdToConfigurationVersions(IEnumerable<Software> softwares, bool ignoreAuthorization = false);
        void MapTypeToVersion(ICollection<HardwareVersionType> hardwareVersionTypes, IEnumerable<Hardware> hardwares);
    }

    public class ConfigurationMapper(Services.IExtensionsService extensionsService) : IConfigurationMapper
    {
        public ICollection<ExistingConfigurationVersion> MapHardwaresWithoutSpecIdToConfigurationVersions(IEnumerable<Software> softwares) =>
            softwares.SelectMany(software => software.Hardwares.Select(hardware => new ExistingConfigurationVersion(software, hardware))).ToList();

        public ICollection<ExistingConfigurationVersion> MapHardwaresWithSpecIdToConfigurationVersions(IEnumerable<Software> softwares, bool ignoreAuthorization = false) =>
            softwares.SelectMany(software => software.Hardwares.SelectMany(hardware => hardware.Specs
                .Where(spec => ignoreAuthorization || extensionsService.CanUse(spec.Id) != null)
                .Select(spec => new ExistingConfigurationVersion(software, hardware, spec.Id)))).ToList();

        public void MapTypeToVersion(ICollection<HardwareVersionType> hardwareVersionTypes, IEnumerable<Hardware> hardwares)
        {
            foreach (var hardware in hardwares)
            {
                hardware.Type = hardwareVersionTypes.FirstOrDefault(type => type.Version == hardware.Version)?.Name;
            }
        }
    }
}
