/// <summary>
/// Holds four public, mutable unsigned 32-bit fields, copied by value.
/// </summary>
internal struct ABCDStruct
{
    public uint A;
    public uint B;
    public uint C;
    public uint D;
}
