using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace UtilityCommon.PropertyGrid
{
  // Converts an enum value to and from its name in a name table (an unknown name reads as the table's default).
  public class EnumNameConverter<TEnum, TNames> : EnumConverter where TNames : IEnumDictionary, new()
  {
    private readonly TNames table = new TNames();

    public EnumNameConverter()
      : base(typeof(TEnum))
    {
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string) && value is TEnum)
      {
        IDictionary names = (IDictionary)table.CreateDictionary();
        return names.Contains(value) ? (string)names[value] : value.ToString();
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      string text = value as string;
      if (text == null)
        return base.ConvertFrom(context, culture, value);
      foreach (DictionaryEntry entry in (IDictionary)table.CreateDictionary())
      {
        if (string.Compare((string)entry.Value, text.Trim(), true) == 0)
          return entry.Key;
      }
      return table.GetDefault();
    }
  }
}
