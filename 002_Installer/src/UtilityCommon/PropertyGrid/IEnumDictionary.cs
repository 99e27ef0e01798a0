/*
 * Contract by which a type hands out a default value and a newly built dictionary, both untyped.
 */
namespace UtilityCommon.PropertyGrid
{
  public interface IEnumDictionary
  {
    object GetDefault();
    object CreateDictionary();
  }
}
