namespace Utils.FileAssociation
{
	/// <summary>
	/// Immutable pair of a shell verb name and the command it runs. Both values are stored exactly
	/// as given, with no check for null or empty.
	/// </summary>
	public class ProgramVerb
	{
		#region Data Members

		/// <summary>
		/// The command string that will be executed by the shell.
		/// </summary>
		private string command;

		/// <summary>
		/// The verb name that will be added to the shell context menu.
		/// </summary>
		private string name;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the command string that will be executed by the shell.
		/// </summary>
		/// <value>The command.</value>
		public string Command
		{
			get
			{
				return command;
			}
		}

		/// <summary>
		/// Gets the verb name that will be added to the shell context menu.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get
			{
				return name;
			}
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgramVerb"/> class.
		/// </summary>
		/// <param name="name">The verb name that will be added to the context menu</param>
		/// <param name="command">The command string that will be executed by the shell</param>
		public ProgramVerb(string name, string command)
		{
			// Neither value can change after construction, since both properties are read-only.
			this.name = name;
			this.command = command;
		}
	}
}
