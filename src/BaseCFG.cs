/*
 * Base for table loaders, where each subclass's Read consumes its own count-prefixed rows from the
 * given reader.
 */
using System.IO;

public abstract class BaseCFG
{
    public abstract void Read(BinaryReader binaryReader);
}
