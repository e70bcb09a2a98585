using Microsoft.Win32;

namespace Utils.FileAssociation
{
	/// <summary>
	/// The registry key HKEY_CLASSES_ROOT\extension, whose default value names the ProgID that
	/// opens files of that extension.
	/// </summary>
	public class FileAssociationInfo
	{
		#region Data Members

		/// <summary>
		/// The extension with its leading dot, the name of the key under HKEY_CLASSES_ROOT.
		/// </summary>
		private string extension;

		#endregion

		#region Properties

		/// <summary>
		/// Gets a value indicating whether the extension has a key under HKEY_CLASSES_ROOT.
		/// </summary>
		/// <value><c>true</c> if the key exists; otherwise, <c>false</c>.</value>
		public bool Exists
		{
			get
			{
				using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(extension))
				{
					return key != null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the ProgID the extension is associated with. Throws a
		/// <see cref="RegistryException"/> when the extension does not exist.
		/// </summary>
		/// <value>The ProgID.</value>
		public string ProgID
		{
			get
			{
				using (RegistryKey key = OpenKey(false))
				{
					return key.GetValue(string.Empty) as string;
				}
			}
			set
			{
				using (RegistryKey key = OpenKey(true))
				{
					key.SetValue(string.Empty, value);
				}
			}
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="FileAssociationInfo"/> class.
		/// </summary>
		/// <param name="extension">The extension, for example ".txt"</param>
		public FileAssociationInfo(string extension)
		{
			this.extension = extension;
		}

		/// <summary>
		/// Creates the extension's key with progId as its default value.
		/// </summary>
		/// <param name="progId">The ProgID that opens files of this extension</param>
		public void Create(string progId)
		{
			using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(extension))
			{
				key.SetValue(string.Empty, progId);
			}
		}

		/// <summary>
		/// Opens the extension's key, or throws a <see cref="RegistryException"/> when it does not
		/// exist.
		/// </summary>
		private RegistryKey OpenKey(bool writable)
		{
			RegistryKey key = Registry.ClassesRoot.OpenSubKey(extension, writable);
			if (key == null)
				throw new RegistryException("The extension " + extension + " does not exist.");
			return key;
		}
	}
}
