/*
 * Declares conversion of class instances to strings, in two forms, and back.
 */
namespace Sydano.Utils
{
    public interface ISydanoVariablesSerializer<T> where T : class
	{
		string Serialize(T value);

		string SerializeCompact(T value);

		T Deserialize(string str);
	}
}
