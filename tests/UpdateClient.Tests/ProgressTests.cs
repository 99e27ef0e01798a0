using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class ProgressTests
{
    [Fact]
    public void LimitsAreClampedToTheRemainingAmount()
    {
        LimitChangedArgs args = LimitChangedArgs.Create(-5L, 10L, 4L, -1.0);

        Assert.Equal(0L, args.Limit);
        Assert.Equal(4L, args.Used);
        Assert.Equal(100.0, args.Rate);
        Assert.Equal(25.0, LimitChangedArgs.Create(0L, 1L, 4L, 0.0).Rate);
        Assert.Equal(LimitMode.Started, LimitChangedArgs.CreateRemaining(3).Mode);
        Assert.Equal(LimitMode.None, LimitChangedArgs.Zero().Mode);
    }

    [Fact]
    public void TrackerMovesTheBarByStepsOfTheAnnouncedTotal()
    {
        // the tracker keeps the first bar it is given: a main window of another test may have given its own
        typeof(ProgressTracker).GetField("progressBar", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ProgressBar bar = new ProgressBar();
        ProgressTracker.BindProgressBar(bar);

        ProgressTracker.HandleProgressMessage(null, LimitChangedArgs.CreateRemaining(200));
        Assert.Equal(200L, ProgressTracker.GetTotal());
        Assert.Equal(0, bar.Value);

        ProgressTracker.HandleProgressMessage(null, LimitChangedArgs.Create(50L, 0L, 200L, 0.0));
        Assert.Equal(25, bar.Value);
        ProgressTracker.HandleProgressMessage(null, LimitChangedArgs.Create(50L, 0L, 200L, 0.0));
        Assert.Equal(50, bar.Value);

        ProgressTracker.HandleProgressMessage(null, LimitChangedArgs.Create(300L, 0L, 200L, 0.0));
        Assert.Equal(100, bar.Value);

        ProgressTracker.HandleProgressMessage(null, LimitChangedArgs.Zero());
        Assert.Equal(0, bar.Value);
    }
}
