using System;

public class StatusEventArgs : EventArgs
{
    private ErrorCode2 code;

    public StatusEventArgs(ErrorCode2 code)
    {
        this.code = code;
    }

    public ErrorCode2 GetCode()
    {
        return code;
    }

    public bool IsError()
    {
        return code != ErrorCode2.Code0;
    }
}
