using System.Collections.Generic;
using System.Linq;

namespace Utils.FileAssociation
{
	public class AssociationManager
	{
		/// <summary>
		/// Returns the extensions that are either unregistered or bound to a different progId, that
		/// is, those Associate would still change. An empty result means all of them already match.
		/// </summary>
		public string[] CheckAssociation(string progId, params string[] extensions)
		{
			List<string> assocations = new List<string>();
			foreach (string extension in extensions)
			{
				FileAssociationInfo afi = new FileAssociationInfo(extension);
				// This comparison is ordinal and case-sensitive, so a ProgID that differs only in
				// letter case counts as not associated.
				if (!afi.Exists || afi.ProgID != progId)
					assocations.Add(extension);
			}
			return assocations.ToArray();
		}

		/// <summary>
		/// Associates the specified extensions and executablePath to the progId.
		/// </summary>
		/// <param name="progId">The prog id.</param>
		/// <param name="executablePath">The executable path.</param>
		/// <param name="extensions">The extensions.</param>
		public void Associate(string progId, string executablePath, params string[] extensions)
		{
			// create reference for every extension
			foreach (string extension in extensions)
			{
				FileAssociationInfo fai = new FileAssociationInfo(extension);
				if (!fai.Exists)
					fai.Create(progId);

				// This is set even on an extension that already existed, so one owned by another
				// program is repointed to progId.
				fai.ProgID = progId;
			}

			// create program association to invoke with the command
			ProgramAssociationInfo pai = new ProgramAssociationInfo(progId);
			// The extensions are written before the program entry exists. With no extensions, only
			// the program entry and its verb are made.
			if (!pai.Exists)
				pai.Create();
			// The verb is added on every call, whether or not the program entry was just created.
			pai.AddVerb(new ProgramVerb("open", executablePath));
		}

		/// <summary>
		/// Associates the specified extensions to the progId.
		/// </summary>
		/// <param name="progId">The prog id.</param>
		/// <param name="extensions">The extensions.</param>
		public void Associate(string progId, params string[] extensions)
		{
			// create reference for every extension
			foreach (string extension in extensions)
			{
				FileAssociationInfo fai = new FileAssociationInfo(extension);
				if (!fai.Exists)
					fai.Create(progId);

				fai.ProgID = progId;
			}
		}
	}
}
