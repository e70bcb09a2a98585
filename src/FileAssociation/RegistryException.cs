using System;
using System.Security.Principal;

using Microsoft.Win32;

namespace Utils.FileAssociation
{
	/// <summary>
	/// Represents an exception in the Utils library.
	/// </summary>
	public class RegistryException : ApplicationException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RegistryException"/> class.
		/// </summary>
		public RegistryException() : base() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="RegistryException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public RegistryException(string message) : base(message) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="RegistryException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="innerException">The inner exception.</param>
		public RegistryException(string message, Exception innerException) : base(message, innerException) { }
	}
}
