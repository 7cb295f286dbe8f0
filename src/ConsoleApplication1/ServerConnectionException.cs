/*
 * Parameterless exception type with no message, fields or extra behavior.
 */
using System;

namespace ConsoleApplication1
{
    class ServerConnectionException : Exception
    {
        public ServerConnectionException()
        {

        }
    }
}
