using Microsoft.Win32;

namespace Utils.FileAssociation
{
	/// <summary>
	/// The registry key HKEY_CLASSES_ROOT\progId of a program, whose shell verbs hold the commands
	/// that open its files.
	/// </summary>
	public class ProgramAssociationInfo
	{
		#region Data Members

		/// <summary>
		/// The ProgID, the name of the key under HKEY_CLASSES_ROOT.
		/// </summary>
		private string progId;

		#endregion

		#region Properties

		/// <summary>
		/// Gets a value indicating whether the ProgID has a key under HKEY_CLASSES_ROOT.
		/// </summary>
		/// <value><c>true</c> if the key exists; otherwise, <c>false</c>.</value>
		public bool Exists
		{
			get
			{
				using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(progId))
				{
					return key != null;
				}
			}
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgramAssociationInfo"/> class.
		/// </summary>
		/// <param name="progId">The ProgID of the program</param>
		public ProgramAssociationInfo(string progId)
		{
			this.progId = progId;
		}

		/// <summary>
		/// Creates the ProgID's key.
		/// </summary>
		public void Create()
		{
			Registry.ClassesRoot.CreateSubKey(progId).Close();
		}

		/// <summary>
		/// Writes the verb's command as the default value of progId\shell\verb\command, replacing an
		/// earlier command of that verb. Throws a <see cref="RegistryException"/> when the ProgID
		/// does not exist.
		/// </summary>
		/// <param name="verb">The verb and the command it runs</param>
		public void AddVerb(ProgramVerb verb)
		{
			if (!Exists)
				throw new RegistryException("The program " + progId + " does not exist.");

			using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(progId + @"\shell\" + verb.Name + @"\command"))
			{
				key.SetValue(string.Empty, verb.Command);
			}
		}
	}
}
