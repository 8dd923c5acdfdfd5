/*
 * Maps values of one type to another by dictionary lookup, returning a caller-supplied default for
 * unknown keys; BoolStringConverter matches only the exact strings False and True.
 */
namespace BraraVel {
  using System.Collections.Generic;

  public class TypeConverter<T1, T2> : Dictionary<T1, T2> {

    public T2 Convert(T1 Type1Value, T2 DefaultValue) {
      T2 Result;
      if (!TryGetValue(Type1Value, out Result))
        Result = DefaultValue;
      return Result;
    }
  }

  public static class TypeConverters {
    public static TypeConverter<string, bool> BoolStringConverter = new TypeConverter<string, bool>() {
      { "False", false },
      { "True", true }
    };
  }
}
