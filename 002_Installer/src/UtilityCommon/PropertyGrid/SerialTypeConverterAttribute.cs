using System;

namespace UtilityCommon.PropertyGrid
{
  // The TypeConverter the Serializer writes and reads a property's value with.
  [AttributeUsage(AttributeTargets.Property)]
  public class SerialTypeConverterAttribute : Attribute
  {
    public SerialTypeConverterAttribute(Type type)
    {
      Type = type;
    }

    public Type Type { get; protected set; }
  }
}
