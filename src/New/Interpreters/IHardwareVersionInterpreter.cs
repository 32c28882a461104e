/*
 * Splits a hardware version pattern on commas into the versions it covers: "A,B" gives "A" and
 * "B", with pieces left untrimmed.
 */
using System.Collections.Generic;

namespace Configuration.Generator.New.Interpreters
{
    public interface IHardwareVersionInterpreter
    {
        IEnumerable<string> ParseHardwareVersions(string pattern);
    }

    public class HardwareVersionInterpreter : IHardwareVersionInterpreter
    {
        public IEnumerable<string> ParseHardwareVersions(string pattern) => pattern.Split(',');
    }
}
