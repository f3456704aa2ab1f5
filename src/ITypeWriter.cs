/// <summary>
/// Single callback, named for reporting that a typewriter effect has finished.
/// </summary>
public interface ITypeWriter
{
    void ITypeWriter_Finished();
}
