/// <summary>
/// The state of one dynamic invocation; name holds the key of its delegate signature once built.
/// </summary>
internal sealed class InvocationContext
{
    internal string name;
}
