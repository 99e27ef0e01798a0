/*
 * Event data that carries an ActionKind, fixed at construction, plus an internal Description that
 * this class never sets.
 */
using System;

public class SourceEventArgs : EventArgs
{
    private ActionKind source;
    [NonSerialized]
    internal string Description;

    public ActionKind Source
    {
        get
        {
            return source;
        }
        // Private, so only the constructor assigns it.
        private set
        {
            source = value;
        }
    }

    public SourceEventArgs(ActionKind source)
    {
        this.Source = source;
    }
}
