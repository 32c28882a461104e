/*
 * Object model of the extension document, in three nested levels: a BaseExtension holds Softwares,
 * each Software holds Hardwares and each Hardware holds Specs. Every level inherits lists of
 * XElements to add and to remove.
 */
using System.Xml.Linq;

namespace Configuration.Generator.New.Models
{
    public abstract class Extension
    {
        public ICollection<XElement> AddItems { get; set; }

        public ICollection<XElement> RemoveItems { get; set; }
    }

    public class BaseExtension
    {
        public ICollection<Software> Softwares { get; set; }
    }

    public class Software : Extension
    {
        public Version Version { get; set; }

        public string Title { get; set; }

        public Version MinimumConfiguratorVersion { get; set; }

        public ICollection<Hardware> Hardwares { get; set; }
    }

    public class Hardware : Extension
    {
        /// <summary>
        /// Kept as a string, unlike Software.Version, which is a System.Version.
        /// </summary>
        public string Version { get; set; }

        public Software Software { get; set; }

        public ICollection<Spec> Specs { get; set; }
    }

    public class Spec : Extension
    {
        public int Id { get; set; }
    }
}
