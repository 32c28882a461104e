// Stands in for the maker's feature-key verification, which can't be had: it refuses every key.
namespace Configuration.Generator.Old.Spec
{
    public static class KeyVerifier
    {
        public static bool Verify(string keyString, int specId) => false;
    }
}
