namespace CPPBridge
{
	/// <summary>
	/// Flags of a DCOM permission setting; the global options file gives their numeric value.
	/// </summary>
	public enum SFlag
	{
	}
}
