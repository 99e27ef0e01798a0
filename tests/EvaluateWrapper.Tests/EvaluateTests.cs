using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Threading;
using Xunit;

public unsafe class EvaluateTests
{
    delegate void Setter(UEvaluate ev, void* p);

    // the native constructor that fills pEv is not in the source: set the field directly
    static UEvaluate Owning()
    {
        var set = new DynamicMethod("set", null, new[] { typeof(UEvaluate), typeof(void*) }, typeof(UEvaluate), true);
        ILGenerator il = set.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldarg_1);
        il.Emit(OpCodes.Stfld, typeof(UEvaluate).GetField("pEv", BindingFlags.NonPublic | BindingFlags.Instance));
        il.Emit(OpCodes.Ret);
        var ev = new UEvaluate();
        ((Setter)set.CreateDelegate(typeof(Setter)))(ev, Module1.@new(8));
        return ev;
    }

    [Fact]
    public void DisposeFreesTheNativeObjectOnce()
    {
        int before = Module1.Blocks;
        UEvaluate ev = Owning();
        Assert.Equal(before + 1, Module1.Blocks);
        ev.Dispose();
        Assert.Equal(before, Module1.Blocks);
        ev.Dispose();
        Assert.Equal(before, Module1.Blocks);
    }

    [Fact]
    public void FinalizerFreesTheNativeObject()
    {
        int before = Module1.Blocks;
        var t = new Thread(() => Owning());
        t.Start();
        t.Join();
        Assert.Equal(before + 1, Module1.Blocks);
        for (int i = 0; i < 50 && Module1.Blocks != before; i++)
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            Thread.Sleep(10);
        }
        Assert.Equal(before, Module1.Blocks);
    }
}
