/// <summary>
/// Frees unused memory between scenes and menu rebuilds.
/// </summary>
public static class GCCollector
{
    public static void GCCollect()
    {
        System.GC.Collect();
    }
}
