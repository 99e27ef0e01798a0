/*
 * Subscribes to the six node change, insert and remove events of the XmlDocument that a native
 * MXmlDocument block refers to. Each handler records itself in a static map so getHandler can find
 * it from the document. Events are attached only after Start, and a counter lets callers nest
 * quiet sections that detach and later reattach them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Runtime.InteropServices;
using vc.cppcli.modopts;


unsafe internal partial class XmlDocumentEventHandler 
{
	/// <summary>
	/// One entry per document; a second handler built for the same document is not stored.
	/// </summary>
	static Dictionary<XmlDocument, XmlDocumentEventHandler> oDictionary = 
                        new Dictionary<XmlDocument, XmlDocumentEventHandler>();

    private MXmlDocument* mXmlDocument;

    bool bIsListening;
    int iQuietCount;
    bool bStarted;

	XmlNodeChangedEventHandler hNodeChanged;
	XmlNodeChangedEventHandler hNodeChanging;
	XmlNodeChangedEventHandler hNodeInserted;
	XmlNodeChangedEventHandler hNodeInserting;
	XmlNodeChangedEventHandler hNodeRemoved;
	XmlNodeChangedEventHandler hNodeRemoving;

    public NodeListenerCollection* pListeners;

	public static XmlDocumentEventHandler getHandler(XmlDocument doc)
	{
		if (oDictionary.ContainsKey(doc))
		{
			return oDictionary[doc];
		}
		return null ;
	}

    private MObject* pManagedObject
    {
        // The document's handle value sits 4 bytes into the native block; TopManaged reads it as a
        // 32-bit value and resolves it through GCHandle.
        get { return (MObject*)((byte*)mXmlDocument + 4); }
    }

    private XmlDocument TopManaged
    {
        get { return (XmlDocument)GCHandle.FromIntPtr((IntPtr)(*(int*)pManagedObject)).Target; }
    }


    public XmlDocumentEventHandler(MXmlDocument* dom)
	{
		mXmlDocument = dom;
        bIsListening = false;

        // Kept in fields so that Enable adds and removes the same delegate instances.
        hNodeChanged = new XmlNodeChangedEventHandler(XmlNodeChanged);
        hNodeChanging = new XmlNodeChangedEventHandler(XmlNodeChanging);
        hNodeInserted = new XmlNodeChangedEventHandler(XmlNodeInserted);
        hNodeInserting = new XmlNodeChangedEventHandler(XmlNodeInserting);
        hNodeRemoved = new XmlNodeChangedEventHandler(XmlNodeRemoved);
        hNodeRemoving = new XmlNodeChangedEventHandler(XmlNodeRemoving);

        pListeners = null;
        // The 28-byte block is freed in the finally block only if Module1.gw throws. A null block
        // leaves pListeners null.
        NodeListenerCollection* pNew = (NodeListenerCollection*)Module1.@new(28u);
        bool bConstructed = false;
        try
        {
            if (pNew != null)
            {
                pListeners = Module1.gw(pNew);
            }
            bConstructed = true;
        }
        finally
        {
            if (!bConstructed)
            {
                Module1.delete((void*)pNew, 28u);
            }
        }

        // Registration is skipped when the pointer is null or Module1.gh returns true.
        if (mXmlDocument != null && !Module1.gh(pManagedObject))
		{
            XmlDocument n = TopManaged;
            if (!oDictionary.ContainsKey(n))
			{
				oDictionary[n] = this;
			}
		}
	}

	/// <summary>
	/// The count goes 0 to 1 on the first call, which is the only call that detaches events.
	/// </summary>
	public void PushQuiet()
	{ 
        if (iQuietCount == 0)
		{ 
            Enable(false);
		}
		iQuietCount++;
	}

	/// <summary>
	/// Each call must match an earlier PushQuiet. Events come back only when the count returns
	/// exactly to zero.
	/// </summary>
	public void PopQuiet()
    { 
		iQuietCount-- ; 

        if (iQuietCount == 0)
		{
            Enable(true);
		}
	}

    [return:MarshalAs(UnmanagedType.U1)]
    public bool IsEnabled()
	{
        return bIsListening;
	}

    /// <summary>
    /// Attaches at once unless a quiet section is open, in which case PopQuiet attaches later.
    /// </summary>
    public void Start()
    {
        bStarted = true;
		if (iQuietCount == 0)
		{ 
            Enable(true); 
		} 
    }

    private void Enable([MarshalAs(UnmanagedType.U1)] bool b)
    {
        bool bEventHandlerStarted = true;
        
        // Before Start, or when the pointer check fails, the call changes neither the
        // subscriptions nor bIsListening.
        if (mXmlDocument != null && !Module1.gh(pManagedObject) &&
            bStarted == bEventHandlerStarted)
        {
            if (b == false)
            { // disable events
                if (bIsListening == true)
                {
                    TopManaged.NodeChanged -= hNodeChanged;
                    TopManaged.NodeChanging -= hNodeChanging;
                    TopManaged.NodeInserted -= hNodeInserted;
                    TopManaged.NodeInserting -= hNodeInserting;
                    TopManaged.NodeRemoved -= hNodeRemoved;
                    TopManaged.NodeRemoving -= hNodeRemoving;
                }
            }
            else if (b == true)
            { // enable events
                // Skipped when already listening, so no delegate is added twice.
                if (!bIsListening)
                {
                    TopManaged.NodeChanged += hNodeChanged;
                    TopManaged.NodeChanging += hNodeChanging;
                    TopManaged.NodeInserted += hNodeInserted;
                    TopManaged.NodeInserting += hNodeInserting;
                    TopManaged.NodeRemoved += hNodeRemoved;
                    TopManaged.NodeRemoving += hNodeRemoving;
                }
            }
            bIsListening = b;
        }
    }
}
