/*
 * Static helpers test byte and object arrays for null or zero length, and order two byte arrays by
 * comparing them byte by byte. Positions beyond the shorter array count as zero, so arrays that
 * differ only by trailing zero bytes compare equal.
 */
using System;

public static class ByteArrayHelpers
{
    public static bool IsNullOrEmpty(byte[] bytes)
    {
        if (bytes == null)
        {
            return true;
        }
        if (bytes.Length == 0)
        {
            return true;
        }
        return false;
    }

    public static int CompareBytes(byte[] left, byte[] right)
    {
        int leftLength;
        int rightLength;
        int commonLength;
        int index;
        int leftIndex;
        // A null array ranks above every non-null one: a null left gives 1, a null right gives -1,
        // and two nulls give 0.
        if (left == null)
        {
            if (right == null)
            {
                return 0;
            }
            return 1;
        }
        if (right == null)
        {
            return -1;
        }
        leftLength = left.Length;
        rightLength = right.Length;
        commonLength = Math.Min(leftLength, rightLength);
        for (index = 0; index < commonLength; ++index)
        {
            if (left[index] < right[index])
            {
                return -1;
            }
            if (left[index] > right[index])
            {
                return 1;
            }
        }
        // Past the shared length only nonzero bytes matter, so {1,2,0} equals {1,2}, but {1,2,3}
        // ranks above it.
        for (leftIndex = commonLength; leftIndex < leftLength; ++leftIndex)
        {
            if (left[leftIndex] != 0)
            {
                return 1;
            }
        }
        for (int i = commonLength; i < rightLength; ++i)
        {
            if (right[i] != 0)
            {
                return -1;
            }
        }
        return 0;
    }
}

public static class ObjectArrayHelpers
{
    public static bool IsNullOrEmpty(object[] items)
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
