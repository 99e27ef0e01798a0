/*
 * Wraps directory create, delete and move so that after each file-system call the method polls up
 * to ten times at 10 ms intervals until the change is visible. Callers can rely on the directory
 * state once a method returns. Failures surface as a plain Exception whose text comes from
 * Localizer.b.
 */
using System;
using System.IO;
using System.Threading;

public static class DirectoryHelper
{
    public static readonly char[] PathSeparators = new char[] { '\\', '/' };

    public static DirectoryInfo EnsureDirectory(string path)
    {
        DirectoryInfo directoryInfo = null;
        // Any failure, including the not-yet-visible case below, is rethrown as the message prefix
        // plus the inner message; the original exception is not attached.
        try
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new Exception(Localizer.b("", 4));
            }
            directoryInfo = Directory.CreateDirectory(path);
            int attempts = 0;
            // Ten checks with 10 ms sleeps, so roughly 100 ms of waiting before giving up.
            while (attempts < 10)
            {
                Thread.Sleep(10);
                if (Directory.Exists(path))
                {
                    return directoryInfo;
                }
                attempts++;
            }
            throw new Exception(Localizer.b("", 4));
        }
        catch (Exception ex)
        {
            throw new Exception(Localizer.b("", 4) + ex.Message);
        }
    }

    public static void DeleteDirectory(string path, bool recursive)
    {
        try
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new Exception(Localizer.b("", 13));
            }
            // With recursive false, Directory.Delete throws on a non-empty directory, and the
            // catch below reports that.
            Directory.Delete(path, recursive);
            int attempts = 0;
            while (attempts < 10)
            {
                Thread.Sleep(10);
                if (!Directory.Exists(path))
                {
                    return;
                }
                attempts++;
            }
            throw new Exception(Localizer.b("", 13));
        }
        catch (Exception ex)
        {
            throw new Exception(Localizer.b("", 13) + ex.Message);
        }
    }

    /// <summary>
    /// Unlike the other two methods this has no catch, so exceptions from Directory.Move propagate
    /// unchanged.
    /// </summary>
    public static void MoveDirectory(string source, string destination)
    {
        if (string.IsNullOrEmpty(source))
        {
            throw new Exception(Localizer.b("", 12));
        }
        if (string.IsNullOrEmpty(destination))
        {
            throw new Exception(Localizer.b("", 12));
        }
        Directory.Move(source, destination);
        int attempts = 0;
        while (attempts < 10)
        {
            Thread.Sleep(10);
            if (!Directory.Exists(source) && Directory.Exists(destination))
            {
                return;
            }
            attempts++;
        }
        // Once polling runs out, the destination existing is enough for success, even if the
        // source still shows.
        if (Directory.Exists(destination))
        {
            return;
        }
        throw new Exception(Localizer.b("", 12));
    }
}
