/*
 * Property-only attribute that records a serial name and a string default for the property it
 * marks; the default is empty when omitted.
 */
using System;

namespace UtilityCommon.PropertyGrid
{
  [AttributeUsage(AttributeTargets.Property)]
  public class SerialPropertyAttribute : Attribute
  {
    public SerialPropertyAttribute(string name, string default_value = "")
    {
      Name = name;
      DefaultValue = default_value;
    }

    /// <summary>
    /// The setters are protected, so only this class or a subclass can change the values after
    /// construction.
    /// </summary>
    public string Name { get; protected set; }
    public string DefaultValue { get; protected set; }
  }
}
