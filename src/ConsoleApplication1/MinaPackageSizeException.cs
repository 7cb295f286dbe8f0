/*
 * Parameterless exception type that carries no message or data of its own.
 */
using System;

namespace ConsoleApplication1
{
	class MinaPackageSizeException : Exception
	{
		public MinaPackageSizeException ()
		{
		}
	}
}
