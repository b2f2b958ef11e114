/// <summary>
/// A ContextBase subclass that adds nothing; its constructor takes no arguments.
/// </summary>
internal sealed class DefaultContext : ContextBase
{
    public DefaultContext()
    {
    }
}
