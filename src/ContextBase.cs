/// <summary>
/// Base of the serialization contexts that LazyHolder creates on first use.
/// </summary>
internal abstract class ContextBase
{
}

/// <summary>
/// The context held by SerializerSettings.
/// </summary>
internal sealed class SerializationFormat : ContextBase
{
}
