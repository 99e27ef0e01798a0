/*
 * Splits semicolon-separated text into string arrays and works on those arrays. TrimLastEntry
 * blanks the final slot of the caller's own array, then hands it to CompactNonEmpty, which builds
 * a new, shorter array.
 */
using System;

public class SemicolonList
{
    private static readonly char[] separators = new char[] { ';' };

    public static bool IsNullOrEmptyArray(string[] items)
    {
        return items == null || items.Length == 0;
    }

    public static string[] SplitBySemicolon(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return new string[0];
        }
        // Empty pieces are dropped, so "a;;b;" gives {"a","b"} and ";;" gives an empty array.
        string[] array = value.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        if (array == null || array.Length == 0)
        {
            return new string[0];
        }
        return array;
    }

    /// <summary>
    /// Проверяет наличие строки в массиве
    /// </summary>
    /// <param name="items">Массив</param>
    /// <param name="value">Искомая строка</param>
    /// <returns></returns>
    public static bool ContainsItem(string[] items, string value)
    {
        if (items == null || items.Length == 0 || string.IsNullOrEmpty(value) == true)
        {
            return false;
        }
        int count = 0;
        while (count < items.Length)
        {
            string text = items[count];
            if (string.IsNullOrEmpty(text) == true)
            {
                count++;
                continue;
            }
            // Matches substrings, not whole items, ignoring case: items {"Program Files"} with
            // value "files" returns true.
            if (text.ToLower().Contains(value.ToLower()))
            {
                return true;
            }
            count++;
        }
        return false;
    }

    /// <summary>
    /// Удаление последнего элемента массива строк
    /// Если подать массив с 1 за элементом, вернется пустой массив
    /// </summary>
    /// <param name="items">Массив</param>
    /// <returns></returns>
    public static string[] TrimLastEntry(string[] items)
    {
        if (items == null)
        {
            return new string[0];
        }
        if (items.Length == 0)
        {
            return items;
        }
        // The caller's array is changed in place. Compacting then also drops any other empty
        // entries, so {"a","","b"} becomes {"a"}.
        items[items.Length - 1] = null;
        return SemicolonList.CompactNonEmpty(items);
    }

    /// <summary>
    /// Сжатие массива
    /// Убирает все null и пустые элементы
    /// </summary>
    /// <param name="items">Массив</param>
    /// <returns></returns>
    public static string[] CompactNonEmpty(string[] items)
    {
        if (items == null || items.Length == 0)
        {
            // A null input comes back as null here, while TrimLastEntry turns null into an empty
            // array.
            return items;
        }
        int count = 0;
        for (int i = 0; i < items.Length; i++)
        {
            if (!string.IsNullOrEmpty(items[i]))
            {
                count++;
            }
        }
        // The first pass counts the non-empty items so the result is sized exactly. The second
        // pass copies them in their original order.
        string[] array = new string[count];
        int source = 0;
        int target = 0;
        while (source < items.Length)
        {
            if (!string.IsNullOrEmpty(items[source]))
            {
                array[target++] = items[source];
            }
            source++;
        }
        return array;
    }
}
