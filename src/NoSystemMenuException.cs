/*
 * Parameterless exception that carries no custom message or data.
 */
using System;

namespace Utils
{
	public class NoSystemMenuException : Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public NoSystemMenuException()
			: base()
		{ }
	}
}
