/// <summary>
/// Code of the pack open in the menu, reopened when the menu is built again; empty for none.
/// </summary>
public static class PackageCodeKeeper
{
    public static string LastPackageCode = string.Empty;
}
