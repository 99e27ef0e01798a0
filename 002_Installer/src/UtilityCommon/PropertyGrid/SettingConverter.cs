using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace UtilityCommon.PropertyGrid
{
  // Shows a settings object in a property grid: its properties in PropertyOrder, each read-only while the object
  // says its EnabledName is off.
  public class SettingConverter : ExpandableObjectConverter
  {
    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
      PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
      List<PropertyDescriptor> list = new List<PropertyDescriptor>();
      foreach (PropertyDescriptor property in properties)
        list.Add(property);
      list.Sort(delegate (PropertyDescriptor x, PropertyDescriptor y)
      {
        int order = OrderOf(x).CompareTo(OrderOf(y));
        return order != 0 ? order : string.Compare(x.Name, y.Name, StringComparison.Ordinal);
      });
      return DynamicReadonlyWrapper.Wrap(new PropertyDescriptorCollection(list.ToArray()), value as IPropertyObject);
    }

    private static int OrderOf(PropertyDescriptor property)
    {
      PropertyOrderAttribute order = property.Attributes[typeof(PropertyOrderAttribute)] as PropertyOrderAttribute;
      return order == null ? int.MaxValue : order.Order;
    }
  }
}
