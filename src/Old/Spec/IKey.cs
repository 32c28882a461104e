/*
 * A named key for one spec id; IsValid is recomputed on every read by passing KeyString and SpecId
 * to KeyVerifier.
 */
namespace Configuration.Generator.Old.Spec
{
    public interface IKey
    {
        string Description { get; }

        bool IsValid { get; }

        string KeyString { get; }

        string Name { get; }

        int SpecId { get; }
    }

    public record Key(string Name, string Description, int SpecId, string KeyString) : IKey
    {
        public bool IsValid => KeyVerifier.Verify(KeyString, SpecId);
    }
}
