using System.Collections.Generic;

using Configuration.Generator.Extensions;
using Configuration.Generator.Old;
using Configuration.Generator.Shared.Exceptions;
using Configuration.Generator.Shared.XmlModels;
using System.Xml.XPath;
using Jalterex.Functional;
using Configuration.Generator.Shared.XmlParsers;

namespace Configuration.Generator.Shared.Mappers
{
    /// <summary>
    /// Turns software and hardware models into configuration versions.
    /// </summary>
    public interface IConfigurationMapper
    {
        ICollection<ExistingConfigurationVersion> MapHardwaresWithoutSpecIdToConfigurationVersions(IEnumerable<Software> softwares);
        /// <summary>
        /// With ignoreAuthorization set, hardwares are mapped even when their spec id has no
        /// registered key.
        /// </summary>
        ICollection<ExistingConfigurationVersion> MapHardwaresWithSpecIdToConfigurationVersions(IEnumerable<Software> softwares, bool ignoreAuthorization = false);
        /// <summary>
        /// Matches hardwares to the given types and sets their type in place.
        /// </summary>
        void MapTypeToVersion(ICollection<HardwareVersionType> hardwareVersionTypes, IEnumerable<Hardware> hardwares);
    }
}
