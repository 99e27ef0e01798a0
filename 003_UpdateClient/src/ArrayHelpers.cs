/*
 * Null-tolerant helpers for byte and object arrays: emptiness checks, in-place zeroing, bounded
 * copying and an ordering comparison. Every method handles null input without throwing, and none
 * share state.
 */
using System;

public static class ByteArrayUtil {
    public static bool IsNullOrEmpty(byte[] data)
    {
        if (data == null)
        {
            return true;
        }
        if (data.Length == 0)
        {
            return true;
        }
        return false;
    }
    public static void ZeroFill(byte[] data)
    {
        if (data == null)
        {
            return;
        }
        int i = 0;
        while (i < data.Length)
        {
            data[i] = 0;
            i++;
        }
    }
    /// <summary>
    /// Copies until the destination end, the source end or count is reached, whichever comes first.
    /// The return value says how many bytes were copied, so a short result means a bound was hit; a
    /// count of zero or less copies nothing.
    /// </summary>
    public static int CopyBytes(byte[] destination, int destinationIndex, byte[] source, int sourceIndex, int count)
    {
        int copied = 0;
        if (destination == null || source == null)
        {
            return copied;
        }
        int target = destinationIndex;
        int origin = sourceIndex;
        while (target < destination.Length && origin < source.Length && copied < count)
        {
            destination[target] = source[origin];
            target++;
            origin++;
            copied++;
        }
        return copied;
    }
    /// <summary>
    /// Null sorts after any array. The shared prefix is compared byte by byte as unsigned values,
    /// and extra trailing zeros count as equal, so {1,2} vs {1,2,0} gives 0 and {1,2} vs {1,2,5}
    /// gives -1.
    /// </summary>
    public static int CompareBytes(byte[] first, byte[] second)
    {
        if (first == null && second == null)
        {
            return 0;
        }
        if (first == null)
        {
            return 1;
        }
        if (second == null)
        {
            return -1;
        }
        int firstLength = first.Length;
        int secondLength = second.Length;
        int common = Math.Min(firstLength, secondLength);
        for (int i = 0; i < common; i++)
        {
            if (first[i] < second[i])
            {
                return -1;
            }
            if (first[i] > second[i])
            {
                return 1;
            }
        }
        while (common < firstLength)
        {
            if (first[common] != 0)
            {
                return 1;
            }
            common++;
        }
        // The first-array loop moved common past the shared length, so it is reset here.
        common = Math.Min(firstLength, secondLength);
        while (common < secondLength)
        {
            if (second[common] != 0)
            {
                return -1;
            }
            common++;
        }
        return 0;
    }
}
public static class ObjectArrayChecks {
    public static bool IsNullOrEmptyObjects(object[] items)
    {
        if (items == null)
        {
            return true;
        }
        if (items.Length == 0)
        {
            return true;
        }
        return false;
    }
}
