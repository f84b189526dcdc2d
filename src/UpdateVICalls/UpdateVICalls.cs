namespace UpdateVICalls
{
	/// <summary>
	/// Specifies which sequence files the update runs on.
	/// </summary>
	public enum SequenceFileSourceCategories
	{
		/// <summary>
		/// Indicates the update will run on the active sequence file.
		/// </summary>
		ActiveSequenceFile,

		/// <summary>
		/// Indicates the update will run on a specific folder.
		/// </summary>
		AllSequenceFilesUnderDirectory,

		/// <summary>
		/// Indicates the update will run on specific sequence files.
		/// </summary>
		SpecificSequenceFiles,

		/// <summary>
		/// Indicates the update will run on all sequence files in the context of the workspace.
		/// </summary>
		AllSequenceFilesInWorkspace
	}
}
