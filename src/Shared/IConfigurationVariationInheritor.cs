using System.Collections.Generic;

using Jalterex.Functional;

using Configuration.Generator.Extensions;
using Configuration.Generator.Shared.Mappers;
using Configuration.Generator.Shared.XmlModels;

namespace Configuration.Generator.Shared
{
    /// <summary>
    /// Applies inheritance between software variants.
    /// </summary>
    public interface IConfigurationVariationInheritor
    {
        /// <summary>
        /// Takes a List and returns the inherited softwares as a separate collection.
        /// </summary>
        ICollection<Software> GenerateConfiguration(List<Software> softwares);
        /// <summary>
        /// Changes the given softwares in place and returns nothing.
        /// </summary>
        void DenormalizeHardwares(IEnumerable<Software> softwares);
    }
}
