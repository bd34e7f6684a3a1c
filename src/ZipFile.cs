/*
 * Extracts a zip archive held in memory into a directory. Entries are read one at a time and each
 * name is resolved against the target root. Entries whose full path falls outside the root are
 * skipped. For the rest, the entry's folders are created and its bytes copied into a file, with
 * File.Create replacing any existing file of that name.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

public class ZipFile
{
    /// <summary>
    /// 解压功能(解压压缩文件到指定目录)
    /// </summary>
    /// <param name="filePath">解压路径</param>
    /// <param name="data">压缩文件字节数据</param>
    public static void UnZip(string filePath, byte[] data)
    {
        string rootPath = Path.GetFullPath(string.IsNullOrEmpty(filePath) ? "." : filePath);
        // The trailing separator makes the prefix test exact: root /out/ does not match
        // /outside/a.txt, which a bare /out would.
        if (!rootPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            rootPath += Path.DirectorySeparatorChar;
        }

        using (ZipInputStream stream = new ZipInputStream(new MemoryStream(data)))
        {
            ZipEntry theEntry = stream.GetNextEntry();

            while (theEntry != null)
            {
                string entryFullPath = Path.GetFullPath(Path.Combine(filePath, theEntry.Name));
                // An entry like ../x.txt resolves above the root and is skipped, and extraction
                // goes on with the next entry.
                if (!entryFullPath.StartsWith(rootPath, System.StringComparison.Ordinal))
                {
                    theEntry = stream.GetNextEntry();
                    continue;
                }

                string directoryName = Path.GetDirectoryName(theEntry.Name);
                string fileName = Path.GetFileName(theEntry.Name);
                // A directory entry such as a/b/ has an empty file name, so only its folders are
                // created.
                if (directoryName.Length > 0)
                {
                    string subDirectoryPath = Path.Combine(filePath, directoryName);
                    //可以指定层级创建目录
                    Directory.CreateDirectory(subDirectoryPath);
                }

                if (fileName != string.Empty)
                {
                    string unzipFilePath = Path.Combine(filePath, theEntry.Name);
                    using (FileStream streamWriter = File.Create(unzipFilePath))
                    {
                        int size = 2048;
                        byte[] dataBuffer = new byte[size];

                        while (true)
                        {
                            // Read returns 0 at the end of the current entry, not the archive,
                            // which ends the copy for this file.
                            size = stream.Read(dataBuffer, 0, dataBuffer.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(dataBuffer, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                theEntry = stream.GetNextEntry();
            }
        }
    }
}
