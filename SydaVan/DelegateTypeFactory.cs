/*
 * Builds delegate types and invoker objects for dynamic methods inside one run-only assembly that
 * the constructor creates with a random name. GetDelegateType builds a key from the return and
 * parameter types, keeps it on the context, and caches one delegate type per key in a Hashtable.
 * CreateDynamicInvoker emits a class that holds a DynamicMethod and a delegate type. Its single
 * method passes its argument to DynamicMethod.CreateDelegate(Type, object) as the target.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;

/// <summary>
/// Creates delegate types and invokers for dynamic methods in a run-time assembly.
/// </summary>
internal sealed class DelegateTypeFactory
{
    /// <summary>
    /// Every delegate and invoker type is defined in this module, so type names must be unique
    /// within it.
    /// </summary>
    private ModuleBuilder moduleBuilder;

    /// <summary>
    /// Maps a signature key string to the delegate Type built for it.
    /// </summary>
    private Hashtable delegateTypes;

    /// <summary>
    /// The first module of the dynamic assembly, found after the module is defined.
    /// </summary>
    public Module DynamicModule;

    public DelegateTypeFactory()
    {
        delegateTypes = new Hashtable();
        // The random GUID text names both the assembly and its module, so each factory gets its
        // own assembly.
        Guid assemblyId = Guid.NewGuid();
        string assemblyName = assemblyId.ToString();
        AssemblyName name = new AssemblyName(assemblyName);
        name.Version = new Version(1, 0, 0, 0);
        Type[] defineParameters = new Type[] { typeof(AssemblyName), typeof(AssemblyBuilderAccess) };
        // Looks for the static AssemblyBuilder method first and falls back to the AppDomain
        // instance method; the Invoke call passes the current domain as the target, which
        // reflection ignores for a static method.
        MethodInfo defineAssembly = typeof(AssemblyBuilder).GetMethod("DefineDynamicAssembly", defineParameters);
        if (defineAssembly == null)
        {
            defineAssembly = typeof(AppDomain).GetMethod("DefineDynamicAssembly", defineParameters);
        }

        // Run access allows the emitted types to execute but not be saved.
        AssemblyBuilder assemblyBuilder = (AssemblyBuilder)defineAssembly.Invoke(AppDomain.CurrentDomain, new object[] { name, AssemblyBuilderAccess.Run });
        moduleBuilder = assemblyBuilder.DefineDynamicModule(assemblyName);
        Module[] modules = moduleBuilder.Assembly.GetModules();
        DynamicModule = modules[0];
    }

    internal Type GetDelegateType(InvocationContext context, DynamicMethodBuilder builder)
    {
        // A key already on the context is used as it is; otherwise the built key is stored there
        // so later calls skip rebuilding it.
        if (context.name == null)
        {
            context.name = BuildSignatureKey(builder.ReturnType, builder.ParameterTypes);
        }

        Type delegateType = (Type)delegateTypes[context.name];
        if (delegateType != null)
        {
            return delegateType;
        }

        // On a cache miss the new type is defined under the key itself, so the key doubles as its
        // type name.
        delegateType = DefineDelegateType(context.name, builder.ReturnType, builder.ParameterTypes);
        delegateTypes[context.name] = delegateType;
        return delegateType;
    }

    internal object CreateDynamicInvoker(DynamicMethod method, Type delegateType)
    {
        // A fresh GUID names each invoker type, and its first eight characters give the two
        // four-character field names.
        string typeName = Guid.NewGuid().ToString();
        TypeBuilder typeBuilder = moduleBuilder.DefineType(typeName, TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass, typeof(object));

        FieldBuilder methodField = typeBuilder.DefineField(typeName.Substring(0, 4), typeof(DynamicMethod), FieldAttributes.Private);
        FieldBuilder typeField = typeBuilder.DefineField(typeName.Substring(4, 4), typeof(Type), FieldAttributes.Private);

        ConstructorBuilder constructor = typeBuilder.DefineConstructor(MethodAttributes.Public | MethodAttributes.HideBySig, CallingConventions.Standard, new Type[] { typeof(DynamicMethod), typeof(Type) });
        ConstructorInfo objectConstructor = typeof(object).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[0], null);

        // The constructor calls object's constructor, then stores argument 1 in the method field
        // and argument 2 in the type field.
        ILGenerator il = constructor.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Call, objectConstructor);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldarg_1);
        il.Emit(OpCodes.Stfld, methodField);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldarg_2);
        il.Emit(OpCodes.Stfld, typeField);
        il.Emit(OpCodes.Ret);

        MethodBuilder invokerMethod = typeBuilder.DefineMethod(method.Name, MethodAttributes.Public | MethodAttributes.HideBySig, typeof(Delegate), new Type[] { typeof(object) });
        il = invokerMethod.GetILGenerator();
        MethodInfo createDelegate = typeof(DynamicMethod).GetMethod("CreateDelegate", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(Type), typeof(object) }, null);

        // Loads the stored DynamicMethod as the receiver, then the delegate type and the caller's
        // target object, and returns the Delegate that CreateDelegate produces.
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldfld, methodField);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldfld, typeField);
        il.Emit(OpCodes.Ldarg_1);
        il.Emit(OpCodes.Callvirt, createDelegate);
        il.Emit(OpCodes.Ret);

        Type invokerType = typeBuilder.CreateType();
        // The argument order matches the emitted constructor's (DynamicMethod, Type) parameters.
        return Activator.CreateInstance(invokerType, new object[] { method, delegateType });
    }

    private Type DefineDelegateType(string name, Type returnType, Type[] parameterTypes)
    {
        // A delegate type is a sealed MulticastDelegate subclass whose (object, IntPtr)
        // constructor and Invoke are marked Runtime, so the runtime supplies their bodies and no
        // IL is emitted.
        TypeBuilder typeBuilder = moduleBuilder.DefineType(name, TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass, typeof(MulticastDelegate));

        ConstructorBuilder constructor = typeBuilder.DefineConstructor(MethodAttributes.Public | MethodAttributes.HideBySig | MethodAttributes.RTSpecialName, CallingConventions.Standard, new Type[] { typeof(object), typeof(IntPtr) });
        constructor.SetImplementationFlags(MethodImplAttributes.Runtime);

        MethodBuilder invoke = typeBuilder.DefineMethod("Invoke", MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot, returnType, parameterTypes);
        invoke.SetImplementationFlags(MethodImplAttributes.Runtime);

        return typeBuilder.CreateType();
    }

    private static string BuildSignatureKey(Type returnType, Type[] parameterTypes)
    {
        if (parameterTypes.Length == 0)
        {
            if (returnType == null)
            {
                return "@";
            }

            return returnType.FullName + "@";
        }

        StringBuilder key = new StringBuilder();
        key.Append(returnType.FullName);
        key.Append("@");
        Type[] types = parameterTypes;
        for (int i = 0; i < types.Length; i++)
        {
            Type parameterType = types[i];
            key.Append(parameterType.FullName);
        }

        return key.ToString();
    }
}
