using System;

/// <summary>
/// The signature of a dynamic method: what it returns and the types of its parameters.
/// </summary>
internal sealed class DynamicMethodBuilder
{
    public DynamicMethodBuilder(Type returnType, Type[] parameterTypes)
    {
        ReturnType = returnType;
        ParameterTypes = parameterTypes;
    }

    public Type ReturnType { get; }

    public Type[] ParameterTypes { get; }
}
