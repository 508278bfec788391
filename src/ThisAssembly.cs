namespace VelraTro.Security.Upstream.ZenreLio
{
    /// <summary>
    /// Marks this assembly, so AutoMapperConfigure can find its reply types.
    /// </summary>
    internal class ThisAssembly
    {
    }
}
