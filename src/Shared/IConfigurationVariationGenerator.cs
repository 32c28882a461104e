using System.Collections.Generic;
using System.IO;

using Jalterex.Functional;

using Configuration.Generator.Extensions;
using Configuration.Generator.Old;
using Configuration.Generator.Shared.Exceptions;
using Configuration.Generator.Shared.Filters;
using Configuration.Generator.Shared.Inheritors;
using Configuration.Generator.Shared.Mappers;

using log4net;

namespace Configuration.Generator.Shared
{
    public interface IConfigurationVariationGenerator
    {
        /// <summary>
        /// Both streams are read to build every configuration version; the two flags turn on
        /// hardware denormalizing and the keeping of specs without a registered key.
        /// </summary>
        IEnumerable<ExistingConfigurationVersion> GenerateConfigurationVariations(Stream baseExtension, Stream hardwareDoc, System.Version configuratorVersion, bool denormalizeHardwares = false, bool allowUnauthorizedSpecs = false);
    }
}
