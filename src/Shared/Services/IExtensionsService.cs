/*
 * Keeps registered keys indexed by spec id. CanUse returns the key or null, and callers treat null
 * as not authorized. Register adds a key only if it is valid and its spec id has no key yet.
 * RemoveKey removes by spec id alone.
 */
using System.Collections.Generic;
using Configuration.Generator.Old.Spec;

namespace Configuration.Generator.Shared.Services
{
    public interface IExtensionsService
    {
        Dictionary<int, Key> Keys { get; }
        Key CanUse(int specId);
        bool Register(Key newKey);
        bool RemoveKey(Key key);
    }

    public class ExtensionsService : IExtensionsService
    {
        public Dictionary<int, Key> Keys { get; } = new();

        public Key CanUse(int specId) => Keys.GetValueOrDefault(specId);

        public bool Register(Key newKey) => newKey.IsValid && Keys.TryAdd(newKey.SpecId, newKey);

        public bool RemoveKey(Key key) => Keys.Remove(key.SpecId);
    }
}
