extern alias Installer;
using Xunit;
// built in Installer (its TreeController uses them too)
using EntryRegistry = Installer::EntryRegistry;
using InfoStep = Installer::InfoStep;
using PermanentEntry = Installer::PermanentEntry;
using TimedEntry = Installer::TimedEntry;

public class EntryRegistryTests
{
    private class DueEntry : TimedEntry
    {
        public override bool IsExpired()
        {
            return true;
        }
    }

    [Fact]
    public void RegisteredEntriesAreFoundAndAskedWhetherTheyAreDue()
    {
        EntryRegistry.Reset();
        int permanent = EntryRegistry.Register(new PermanentEntry());
        int due = EntryRegistry.Register(new DueEntry());

        Assert.Equal(2, permanent);
        Assert.IsType<PermanentEntry>(EntryRegistry.Find(permanent));
        Assert.IsType<InfoStep>(EntryRegistry.Find(-1));
        Assert.Null(EntryRegistry.Find(99));
        Assert.False(EntryRegistry.IsValid(permanent));
        Assert.True(EntryRegistry.IsValid(due));
        Assert.False(EntryRegistry.IsValid(null));
        Assert.False(EntryRegistry.IsValid("not an id"));
    }
}
