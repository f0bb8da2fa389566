/*
 * Exception type with only a parameterless constructor, carrying no message or data.
 */
using System;

internal class ServerException : Exception
{
    public ServerException()
    {
    }
}
