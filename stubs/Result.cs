// Stands in for Jalterex.Functional, which no registry serves: only the members this library calls.
namespace Jalterex.Functional
{
    public record Result<T>(T Value, string Error)
    {
        public static Result<T> Success(T value) => new(value, null);

        public static Result<T> Failure(string error) => new(default, error);
    }
}
