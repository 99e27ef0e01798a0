/*
 * Contract for grid objects that clone, copy from a peer, and report their name, size and named
 * enabled states; grid conversion goes through SettingConverter.
 */
using System.ComponentModel;
using System.Drawing;

namespace UtilityCommon.PropertyGrid
{
  [TypeConverter(typeof(SettingConverter))]
  public interface IPropertyObject
  {
    IPropertyObject Clone();
    void Copy(IPropertyObject obj);
    string GetName();
    Size GetSize();
    bool IsEnabled(string enabled_name);
  }
}
