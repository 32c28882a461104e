using System.Collections.Generic;
using Configuration.Generator.Old.Spec;

namespace Configuration.Generator.Shared.Services
{
    /// <summary>
    /// Holds the registered feature keys, indexed by spec id.
    /// </summary>
    public interface IExtensionsService
    {
        Dictionary<int, Key> Keys { get; }
        /// <summary>
        /// Returns the key registered for the spec id, if any.
        /// </summary>
        Key CanUse(int specId);
        /// <summary>
        /// The returned bool reports whether registering succeeded.
        /// </summary>
        bool Register(Key newKey);
        bool RemoveKey(Key key);
    }
}
