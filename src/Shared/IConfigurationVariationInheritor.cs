/*
 * Expands softwares along two axes. GenerateConfiguration orders them by version and gives each
 * one its own hardwares followed by those of every lower version, nearest first; for example,
 * 1.0{A}, 1.1{B} and 2.0{C} give 2.0 the list C, B, A. It creates new Software records through
 * with, but the Hardware objects are shared between them. DenormalizeHardwares replaces each
 * software's hardware list with one shallow copy per version in a pattern, so "A,B" becomes A and
 * B, which share one Specs list.
 */
using System.Collections.Generic;

using Jalterex.Functional;

using Configuration.Generator.Shared.Mappers;
using Configuration.Generator.Shared.XmlModels;

namespace Configuration.Generator.Shared
{
    public interface IConfigurationVariationInheritor
    {
        ICollection<Software> GenerateConfiguration(List<Software> softwares);
        void DenormalizeHardwares(IEnumerable<Software> softwares);
    }
}

namespace Configuration.Generator.Shared.Inheritors
{
    public class ConfigurationVariationInheritor(New.Interpreters.IHardwareVersionInterpreter hardwareVersionInterpreter) : IConfigurationVariationInheritor
    {
        public ICollection<Software> GenerateConfiguration(List<Software> softwares)
        {
            var ordered = softwares.OrderBy(software => Version.Parse(software.Version)).ToList();
            return ordered.Select((software, index) => software with { Hardwares = [.. software.Hardwares, .. ordered.Take(index).Reverse().SelectMany(lower => lower.Hardwares)] }).ToList();
        }

        public void DenormalizeHardwares(IEnumerable<Software> softwares)
        {
            foreach (var software in softwares)
            {
                software.Hardwares = software.Hardwares.SelectMany(hardware => hardwareVersionInterpreter.ParseHardwareVersions(hardware.Version)
                    .Select(version => hardware with { Version = version })).ToList();
            }
        }
    }
}
