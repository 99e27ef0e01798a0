using System;

public class PathUtil
{
    private static readonly char[] separators = new char[] { '\\' };

    public static string JoinPath(string[] segments)
    {
        if (segments == null || segments.Length == 0)
        {
            return "";
        }
        segments = PathUtil.CompactSegments(segments);
        return string.Join(PathUtil.separators[0].ToString(), segments);
    }

    public static string[] SplitPath(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return new string[0];
        }
        string[] array = path.Split(PathUtil.separators, StringSplitOptions.RemoveEmptyEntries);
        if (array == null || array.Length == 0)
        {
            return new string[0];
        }
        return array;
    }

    /// <summary>
    /// Возвращает имя последней папки в пути
    /// Метод возвращает null, если путь пуст или состоит из одних слешей
    /// Предназначен для игнорирования финального слеша в конце пути. А так-же для того, чтоб вычислить имя 
    /// файла из полного пути к нему
    /// </summary>
    /// <param name="path">Путь</param>
    /// <returns></returns>
    public static string GetLastSegment(string path)
    {
        if (path == null)
        {
            return null;
        }
        string[] array = PathUtil.SplitPath(path);
        if (SemicolonList.IsNullOrEmptyArray(array))
        {
            return null;
        }
        return array[array.Length - 1];
    }

    /// <summary>
    /// Удаление последнего элемента массива пути
    /// В результате получится путь к накхжнему уровню каталога
    /// </summary>
    /// <param name="segments">Массив</param>
    /// <returns></returns>
    public static string[] RemoveTrailingSegment(string[] segments)
    {
        if (segments == null)
        {
            return new string[0];
        }
        if (segments.Length == 0)
        {
            return segments;
        }
        segments[segments.Length - 1] = null;
        return PathUtil.CompactSegments(segments);
    }

    /// <summary>
    /// Сжатие массива пути
    /// Убирает все null и пустые элементы
    /// </summary>
    /// <param name="segments">Массив</param>
    /// <returns></returns>
    public static string[] CompactSegments(string[] segments)
    {
        if (segments == null || segments.Length == 0)
        {
            return segments;
        }
        int count = 0;
        for (int i = 0; i < segments.Length; i++)
        {
            if (!string.IsNullOrEmpty(segments[i]))
            {
                count++;
            }
        }
        string[] array = new string[count];
        int source = 0;
        int target = 0;
        while (source < segments.Length)
        {
            if (!string.IsNullOrEmpty(segments[source]))
            {
                array[target++] = segments[source];
            }
            source++;
        }
        return array;
    }
}
