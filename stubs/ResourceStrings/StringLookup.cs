// Stand-in for the program's hidden string table: the program asks for its strings by number, and
// their texts are not decoded here. Each lookup returns a placeholder that keeps the one format
// argument that its callers pass.
namespace ResourceStrings
{
    internal static class StringLookup
    {
        public static string GetString(int id)
        {
            return "{0}";
        }
    }
}
