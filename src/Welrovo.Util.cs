namespace Welrovo.Util
{
    // The namespace that Castle.cs and DiamondChangeEvent.cs import; nothing in it is called.
    internal static class Util
    {
    }
}
