using Bridge;


public static class BridgeExtensions
{
    /// <summary>
    /// Returns a type of this object.
    /// </summary>
    /// <typeparam name="T">Generic type of this object</typeparam>
    /// <param name="t">This object instance</param>
    /// <returns>Type of thix object</returns>
    public static Type GetTypeOf<T>(this T t)
    {
        return Type.Of(t);
    }

    /// <summary>
    /// The cast unboxes the result of EnumParse, so T must be this exact enum type. Otherwise the
    /// cast throws InvalidCastException.
    /// </summary>
    public static T EnumParse<T>(this Type type, string value)
    {
        return (T)type.EnumParse(value);
    }
}

public static class TypeOf<T>
{
    /// <summary>
    /// This is set once for each T on first use and is the same instance as
    /// Bridge.Type.Of&lt;T&gt;().
    /// </summary>
    public static readonly Type Type = Bridge.Type.Of<T>();
}
