using System;

namespace UtilityCommon.PropertyGrid
{
  // The place of a property within its category in a property grid (SettingConverter sorts by it).
  [AttributeUsage(AttributeTargets.Property, Inherited = false)]
  public class PropertyOrderAttribute : Attribute
  {
    public PropertyOrderAttribute(int order)
    {
      Order = order;
    }

    public int Order { get; protected set; }
  }
}
