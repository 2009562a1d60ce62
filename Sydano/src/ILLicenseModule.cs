/// <summary>
/// Declares an empty type, visible only within its assembly, with no members or behavior.
/// </summary>
internal class ILLicenseModule
{
}
