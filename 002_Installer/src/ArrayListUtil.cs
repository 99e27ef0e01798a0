/*
 * Converts between a params object array and an ArrayList in both directions, returning an empty
 * collection instead of failing when given null.
 */
using System;
using System.Collections;
public static class ArrayListUtil
{
    public static ArrayList ToArrayList(params object[] items)
    {
        if (items != null)
        {
            return new ArrayList(items);
        }
        return new ArrayList(0);
    }

    public static object[] ToObjectArray(ArrayList list)
    {
        object[] result;

        if (list != null)
        {
            result = new object[list.Count];
            // Copies in list order, so result[i] always matches list[i].
            for (int index = 0; index < list.Count; index++)
            {

                result[index] = list[index];
            }
            return result;
        }
        return new object[0];
    }

    [NonSerialized]
    internal static string ExtraText;
}
