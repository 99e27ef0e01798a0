public static class RecordLookup
{
    public static int FindSlot(int column, SourceLocation[] locations, int index)
    {
        if (locations == null || locations.Length == 0)
        {
            return -1;
        }

        if (column >= 0)
        {
            foreach (SourceLocation location in locations)
            {
                if (location.Column == column)
                {
                    return location.Line;
                }
            }
        }

        if (index < 0 || index >= locations.Length)
        {
            return -1;
        }

        return locations[index].Line;
    }

    public static int FindOrDefault(int line, SourceLocation[] locations, int defaultValue)
    {
        if (locations == null || locations.Length == 0)
        {
            return defaultValue;
        }

        foreach (SourceLocation location in locations)
        {
            if (location.Line == line)
            {
                return location.Column;
            }
        }

        return defaultValue;
    }

    public static string FindName(int column, SourceLocation[] locations, int index)
    {
        if (locations == null || locations.Length == 0)
        {
            return null;
        }

        if (column >= 0)
        {
            foreach (SourceLocation location in locations)
            {
                if (location.Column == column)
                {
                    return location.Title;
                }
            }
        }

        if (index < 0 || index >= locations.Length)
        {
            return null;
        }

        return locations[index].Title;
    }
}
