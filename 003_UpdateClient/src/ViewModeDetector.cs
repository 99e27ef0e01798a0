/*
 * Picks a view mode from whether the operating system is 64-bit, computes it once in the static
 * constructor and exposes it as a read-only field; LoginStateHolder wraps a login state given at
 * construction.
 */
using System;

internal static class ViewModeDetector
{
    /// <summary>
    /// 現在のプロセスの画面モードを取得する
    /// </summary>
    static UtilityCommon.eViewMode CheckViewMode()
    {
        // 条件分岐による出力
        if (Environment.Is64BitOperatingSystem)
        {
            // 64bitOS
            return UtilityCommon.eViewMode.x64;
        }
        else
        {
            // 32bitOS
            return UtilityCommon.eViewMode.x86;
        }
    }

    /// 不変
    /// <summary>画面モード</summary>
    public static readonly UtilityCommon.eViewMode DefaultViewMode;

    /// <summary>
    /// staticコンストラクタ
    /// </summary>
    static ViewModeDetector()
    {
        // Runs once, before the type's first use; a 32-bit process on a 64-bit OS still gets x64.
        DefaultViewMode = CheckViewMode();
    }
}

public class LoginStateHolder
{
    private UtilityCommon.eLoginState mLoginState;
    public UtilityCommon.eLoginState LoginState
    {
        get
        {
            return mLoginState;
        }
        // Private, so only the constructor sets the state.
        private set
        {
            mLoginState = value;
        }
    }

    public LoginStateHolder(UtilityCommon.eLoginState loginState)
    {
        this.LoginState = loginState;
    }
}
