using System;

// Thrown when a step cannot go on (e.g. no server login); the report gives its message and inner exception.
public class ErrorDetail : Exception
{
}
