using System;
using System.Collections;

public partial class NodeTree : IStateMachine
{
    public void Initialize()
    {
        if (Enabled)
        {
            PublishMessage(Logger.Decode("䧱亩奚\uf6f4뤫槭鞫㪮씱펰蜿⎫≤柮䲯", 7));
        }
        BuildIndex();
    }

    private void BuildIndex()
    {
        entries = new SortedList(20);
        int key = 0;
        ItemHandler[] arrayOfHandlers = handlers;
        for (int i = 0; i < arrayOfHandlers.Length; i++)
        {
            ItemHandler handler = arrayOfHandlers[i];
            if (handler == null)
            {
                continue;
            }
            AppFlags item = new AppFlags();
            if (!item.TryAttachHandler(handler))
            {
                continue;
            }
            item.Initialize();
            try
            {
                if (!entries.Contains(key))
                {
                    entries.Add(key, item);
                }
            }
            catch
            {
            }
            key++;
        }
    }

    public void Shutdown()
    {
    }

    public void Refresh()
    {
        PublishDefault();
        PublishWithFlag(Logger.Decode("", 6), true);
        if (entries == null)
        {
            return;
        }
        foreach (DictionaryEntry entry in entries)
        {
            try
            {
                AppFlags item = (AppFlags)entry.Value;
                if (item != null)
                {
                    item.Refresh();
                }
            }
            catch
            {
            }
        }
        if (EnvironmentPaths.get_quinaryList() == null)
        {
            return;
        }
        if (EnvironmentPaths.get_quinaryList().Count <= 0)
        {
            return;
        }
        PublishDefault();
        PublishWithFlag(Logger.Decode("䷷䆺庼䷯彻瞇놅艇䲅䭄▧", 6), true);
        foreach (string text in EnvironmentPaths.get_quinaryList())
        {
            PublishMessage(Logger.Decode("䷷䆺庼䷯彻瞇놅艇䲅䭄", 6) + text);
        }
    }
}
