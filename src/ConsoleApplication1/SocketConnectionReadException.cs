/*
 * Public parameterless exception type; it adds no message or data.
 */
using System;

namespace ConsoleApplication1
{
    public class SocketConnectionReadException : Exception
    {
        public SocketConnectionReadException()
        {
        }
    }
}
