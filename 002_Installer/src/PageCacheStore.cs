/// <summary>
/// Keeps one process-wide page state: the key and XML node of the last applied page source, plus a
/// DataStore built from that node. ApplyPageSource reloads the state only when the incoming node
/// reference differs from the cached one. SetCurrentState replaces the state and hands its XML form
/// to every registered change listener through NotifyChange. SetCurrentState has an effect only
/// after a source with a non-null node has been applied. Listener lists are static multicast
/// delegates updated with lock-free swaps, and exceptions in the public methods are caught and
/// passed to WriteLog instead of being thrown.
/// </summary>
static class PageCacheStore

{
    #region Variabelen

    /// <summary>
    /// Updated only when an applied source's node differs from currentNode, and written into the
    /// change message.
    /// </summary>
    private static string currentKey = "";
    /// <summary>
    /// Null until a source with a node is applied; while it is null, SetCurrentState ignores every
    /// call.
    /// </summary>
    private static System.Xml.XmlNode currentNode = null;
    /// <summary>
    /// Starts from DataStore.Create(), the same value used when an applied source has no node.
    /// </summary>
    private static DataStore currentState = DataStore.Create();
    /// <summary>
    /// Prepended to the exception message in each catch block that reports one.
    /// </summary>
    private static string errorPrefix = Logger.Decode("\u000b\u0016\\pض\ub047醩\ude611㪲황\u2055老舵医貅ைⰴ𭿹罣嫔", 3);

    private static ChangeListener changeListeners;
    private static ErrorListener errorListeners;

    #endregion

    #region Events

    public delegate void ChangeListener(object sender, XmlNodeContainer e);

    public delegate void ErrorListener(object sender, PageEventArgs e);

    public static void AddChangeListener(ChangeListener value)
    {
        ChangeListener oldHandler;
        ChangeListener newHandler;

        // Compare-and-swap retry: the combined delegate is published only if no other thread
        // replaced changeListeners since it was read; otherwise it is read and combined again, so
        // concurrent adds are not lost.
        do
        {
            oldHandler = changeListeners;
            newHandler = (ChangeListener)System.Delegate.Combine(oldHandler, value);
        }
        while ((object)System.Threading.Interlocked.CompareExchange(ref changeListeners, newHandler, oldHandler) != (object)oldHandler);
    }

    public static void RemoveChangeListener(ChangeListener value)
    {
        ChangeListener oldHandler;
        ChangeListener newHandler;

        do
        {
            oldHandler = changeListeners;
            // Delegate.Remove drops the last matching entry; an unregistered value leaves the list
            // unchanged, and removing the only handler leaves null.
            newHandler = (ChangeListener)System.Delegate.Remove(oldHandler, value);
        }
        while ((object)System.Threading.Interlocked.CompareExchange(ref changeListeners, newHandler, oldHandler) != (object)oldHandler);
    }

    public static void AddErrorListener(ErrorListener value)
    {
        ErrorListener oldHandler;
        ErrorListener newHandler;

        do
        {
            oldHandler = errorListeners;
            // Same retry loop as AddChangeListener, applied to errorListeners.
            newHandler = (ErrorListener)System.Delegate.Combine(oldHandler, value);
        }
        while ((object)System.Threading.Interlocked.CompareExchange(ref errorListeners, newHandler, oldHandler) != (object)oldHandler);
    }

    public static void RemoveErrorListener(ErrorListener value)
    {
        ErrorListener oldHandler;
        ErrorListener newHandler;

        do
        {
            oldHandler = errorListeners;
            newHandler = (ErrorListener)System.Delegate.Remove(oldHandler, value);
        }
        while ((object)System.Threading.Interlocked.CompareExchange(ref errorListeners, newHandler, oldHandler) != (object)oldHandler);
    }

    #endregion

    #region Methodes

    public static void ApplyPageSource(object sender, PageSource source)
    {
        try
        {
            if ((source != null))
            {
                // Compares references, so applying the same node again keeps the current key and a
                // state set through SetCurrentState instead of rereading the XML.
                if ((object)currentNode != (object)source.GetNode() || currentState == null)
                {
                    currentKey = source.GetKey();
                    if (source.GetNode() != null)
                    {
                        currentNode = source.GetNode();
                        // Replaces any earlier state with one rebuilt from the node; listeners are
                        // not notified here.
                        currentState = DataStore.FromXml(currentNode);
                    }

                    else
                    {
                        // A source without a node clears the cache, so later SetCurrentState calls
                        // do nothing until a node is applied again.
                        currentNode = null;
                        currentState = DataStore.Create();
                    }
                }

            }
        }

        catch ( System.Exception ex )
        {
            WriteLog(Logger.Decode("\u000b%/.)\u0002\a(\u00162 (%\u0004-5)#3", 12));
            WriteLog(errorPrefix + ex.Message);
        }

    }

    public static DataStore GetCurrentState()
    {
        return currentState;
    }

    public static void ResetCurrentState()
    {
        // Resends the current state to listeners, because SetCurrentState notifies even when the
        // state is unchanged.
        SetCurrentState(GetCurrentState());
    }

    public static void SetCurrentState(DataStore state)
    {
        try
        {
            // Ignores a null state and any state given before a node has been applied; currentNode
            // itself is never changed here.
            if ((state != null) && currentNode != null)
            {
                currentState = state;
                System.Xml.XmlNode node = state.ToXml();
                if ( node != null )
                {
                    // Listeners receive the store's XML form, not currentNode.
                    NotifyChange(new XmlNodeContainer(node));
                }
            }

        }

        catch ( System.Exception ex )
        {
            WriteLog(Logger.Decode("", 5));
            WriteLog(errorPrefix + ex.Message);
        }

    }
    #endregion

    #region Subs

    private static void NotifyChange(XmlNodeContainer container)
    {
        try
        {
            WriteLog(Logger.Decode("\u000b%/.)\u0002\a(\u00162 (%\u0004-5)#", 7) + currentKey + Logger.Decode("\u000b", 7));
            // A local copy keeps a concurrent RemoveChangeListener from making the field null
            // between the check and the call.
            ChangeListener handler = changeListeners;
            if ((handler != null) && container != null)
            {
                // Sender is null. Handlers run in order, and an exception from one stops the rest
                // and is swallowed by the empty catch below.
                handler(null, container);
            }

        }

        catch 
        {
        }

    }

    private static void WriteLog(string message)
    {
    }

    #endregion
}
