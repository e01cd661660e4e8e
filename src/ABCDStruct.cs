/// <summary>
/// Groups four unsigned 32-bit words as one internal value type, copied whole on assignment.
/// </summary>
internal struct ABCDStruct
{
	public uint A;
	public uint B;
	public uint C;
	public uint D;
}
