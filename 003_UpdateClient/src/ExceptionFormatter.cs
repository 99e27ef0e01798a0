/*
 * Public entry points that turn an exception chain into an ErrorCode2. ResolveCode classifies both
 * the outer exception and its GetBaseException result through TryResolveCode, which wraps
 * ClassifyError so any throw becomes cq. A fixed set of precedence rules then picks one of the two
 * codes or a combined one. Classify passes cq as the fallback, so a chain with no classified level
 * stays cq, while FromSocketException and FromErrorNumber translate numeric socket errors for
 * ClassifyError.
 */
using System;
using System.Net.Sockets;

public static partial class ExceptionFormatter
{
    private static UrlFilter[] DefaultRules;

    private static UrlFilter[] ExtendedRules;
    public static readonly string DefaultLabel;

    private static string[] HeaderNames;

    private static string[] KeywordList;

    private static bool IsInitialized;

    private static readonly char[] LineSeparators;

    [NonSerialized]
    internal static string cachedMessage;

    public static ErrorCode2 Classify(Exception exception)
    {
        return ExceptionFormatter.ResolveCode(exception, ErrorCode2.cq);
    }

    /// <summary>
    /// A null exception returns a, and fallback is used only when both outer and base codes are cq.
    /// With no inner exception, GetBaseException returns the exception itself, so both codes are
    /// equal.
    /// </summary>
    public static ErrorCode2 ResolveCode(Exception exception, ErrorCode2 fallback)
    {
        if (exception == null)
        {
            return ErrorCode2.a;
        }

        Type type = exception.GetType();
        Exception baseException = exception.GetBaseException();
        Type baseType = null;
        if (baseException != null)
        {
            baseType = baseException.GetType();
        }

        ErrorCode2 baseCode = ExceptionFormatter.TryResolveCode(baseException, baseType);
        ErrorCode2 code = ExceptionFormatter.TryResolveCode(exception, type);

        // Rules are checked top to bottom and the first match wins: with base ai, a classified
        // outer code wins, except ay, which yields ai.
        if (baseCode == ErrorCode2.ai && code != ErrorCode2.cq)
        {
            if (code == ErrorCode2.ay)
            {
                return baseCode;
            }
            return code;
        }

        // With base by, outer bz becomes el and outer b2 is kept; any other outer code falls
        // through to the later rules.
        if (baseCode == ErrorCode2.by)
        {
            if (code == ErrorCode2.bz)
            {
                return ErrorCode2.el;
            }
            if (code == ErrorCode2.b2)
            {
                return code;
            }
        }

        // An unclassified base defers to the outer code.
        if (baseCode == ErrorCode2.cq)
        {
            if (code == ErrorCode2.cq)
            {
                return fallback;
            }
            return code;
        }

        // Outer bx over base cg keeps cg unless CountInnerExceptions reports more than two and the
        // immediate inner exception classifies as cc; over base a8, go or g3 the outer bx is kept.
        if (code == ErrorCode2.bx)
        {
            if (baseCode == ErrorCode2.cg)
            {
                if (ExceptionFormatter.CountInnerExceptions(exception) <= 2)
                {
                    return ErrorCode2.cg;
                }
                Exception innerException = exception.InnerException;
                if (innerException == null)
                {
                    return ErrorCode2.cg;
                }
                ErrorCode2 innerCode = ExceptionFormatter.TryResolveCode(innerException, innerException.GetType());
                if (innerCode != ErrorCode2.cc)
                {
                    return ErrorCode2.cg;
                }
                return innerCode;
            }
            if (baseCode == ErrorCode2.a8 || baseCode == ErrorCode2.go || baseCode == ErrorCode2.g3)
            {
                return code;
            }
        }

        // Outer bs over base bd combines into ch.
        if (code == ErrorCode2.bs && baseCode == ErrorCode2.bd)
        {
            return ErrorCode2.ch;
        }

        // Otherwise cl at either level wins, and failing that the base code is returned, so by
        // default the innermost cause decides.
        if (code == ErrorCode2.cl)
        {
            return ErrorCode2.cl;
        }
        if (baseCode != ErrorCode2.cl)
        {
            return baseCode;
        }
        return ErrorCode2.cl;
    }

    /// <summary>
    /// A null exception gives b5, as does any error number FromErrorNumber does not list; a mapped
    /// ah is upgraded to cl when IsTransientNetworkError accepts the exception.
    /// </summary>
    private static ErrorCode2 FromSocketException(SocketException exception)
    {
        if (exception == null)
        {
            return ErrorCode2.b5;
        }

        ErrorCode2 result = ExceptionFormatter.FromErrorNumber(exception.ErrorCode, ErrorCode2.b5);
        if (result == ErrorCode2.ah && ExceptionFormatter.IsTransientNetworkError(exception))
        {
            result = ErrorCode2.cl;
        }
        return result;
    }

    /// <summary>
    /// A listed number is cast straight to the ErrorCode2 value with the same number, so the
    /// matching enum members must carry these numeric values. For example, 10060 returns
    /// (ErrorCode2)10060, while 10059, not listed, returns fallback.
    /// </summary>
    private static ErrorCode2 FromErrorNumber(int errorNumber, ErrorCode2 fallback)
    {
        switch (errorNumber)
        {
            case 10004:
            case 10013:
            case 10014:
            case 10022:
            case 10024:
            case 10035:
            case 10036:
            case 10037:
            case 10038:
            case 10039:
            case 10040:
            case 10041:
            case 10042:
            case 10043:
            case 10044:
            case 10045:
            case 10046:
            case 10047:
            case 10048:
            case 10049:
            case 10050:
            case 10051:
            case 10052:
            case 10053:
            case 10054:
            case 10055:
            case 10056:
            case 10057:
            case 10058:
            case 10060:
            case 10061:
            case 10064:
            case 10065:
            case 10067:
            case 10091:
            case 10092:
            case 10093:
            case 10101:
            case 10109:
            case 11001:
            case 11002:
            case 11003:
            case 11004:
                return (ErrorCode2)errorNumber;
            default:
                return fallback;
        }
    }

    /// <summary>
    /// Any exception thrown by ClassifyError, including a NullReferenceException from reading a
    /// null Message, is swallowed and reported as cq, which ResolveCode treats as unclassified.
    /// </summary>
    private static ErrorCode2 TryResolveCode(Exception exception, Type type)
    {
        ErrorCode2 result = ErrorCode2.bz;
        try
        {
            result = ExceptionFormatter.ClassifyError(exception, type);
        }
        catch
        {
            return ErrorCode2.cq;
        }
        return result;
    }
}
