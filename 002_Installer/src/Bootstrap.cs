using System;
using System.Collections;
using System.IO;
using System.Threading;

// the unattended session (Logger.RunSession): the licence (the licensing server must answer), the page of
// the session, and the deployment of each package named
public static class Bootstrap
{
    // a: not asked yet, b: refused, c: granted without a page, d: granted
    public enum SessionMode
    {
        a,
        b,
        c,
        d
    }

    public static ClientContext s;

    private static NoteHolder statusHandlers;

    public static void AddStatusHandler(NoteHolder handler)
    {
        NoteHolder current = statusHandlers;
        NoteHolder previous;
        do
        {
            previous = current;
            NoteHolder combined = (NoteHolder)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref statusHandlers, combined, previous);
        }
        while ((object)current != (object)previous);
    }

    private static void RaiseStatus(ErrorCode2 code)
    {
        NoteHolder handler = statusHandlers;
        if (handler != null)
        {
            handler(null, new StatusEventArgs(code));
        }
    }

    public static void l()
    {
        s = null;
    }

    public static SessionMode b()
    {
        ClientContext context = s ?? ClientContext.CreateDefault();
        ServiceClient client = new ServiceClient(ClientSettings.Extended, context, context.GetAddress());
        ErrorCode2 code = client.Build();
        if (code == ErrorCode2.Code0)
        {
            code = client.CreateResult();
        }
        client.TryCloseChannel();
        if (code != ErrorCode2.Code0)
        {
            RaiseStatus(code);
            return SessionMode.b;
        }
        return File.Exists(c()) ? SessionMode.d : SessionMode.c;
    }

    // the page file of the session, in the data folder
    public static string c()
    {
        return Path.Combine(MainForm.GetDataFolder(), MainForm.GetTitle() + ".xml");
    }

    // deploys the packages on the target: the primary ones, then the secondary ones; counts the failures of each
    public static FlagPair a(string target, bool prompt, bool report, bool force, bool silent, ArrayList primaryItems, ArrayList secondaryItems, DualCounter counter)
    {
        FlagPair result = new FlagPair(true, false);
        foreach (string package in primaryItems)
        {
            counter.IncrementFirst(!Deploy(target, package, force, silent, result));
        }
        foreach (string package in secondaryItems)
        {
            counter.IncrementSecond(!Deploy(target, package, force, silent, result));
        }
        return result;
    }

    private static bool Deploy(string target, string package, bool force, bool silent, FlagPair result)
    {
        string path = string.IsNullOrEmpty(target) ? package : Path.Combine(target, package);
        Tier tier = DeploymentTask.CreateDefault().Load(path, force, silent);
        if (tier == Tier.Seventh || tier == Tier.Second)
        {
            return true;
        }
        result.EnableSecondary();
        return false;
    }
}
