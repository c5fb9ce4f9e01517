using System.IO;
using System.Text;

/// <summary>Bytes and files for the tests.</summary>
static class TestData
{
    public static sbyte[] Bytes(string text)
    {
        return (sbyte[]) (object) Encoding.UTF8.GetBytes(text);
    }

    public static string Text(java.io.ByteArrayOutputStream stream)
    {
        return Encoding.UTF8.GetString((byte[]) (object) stream.toByteArray());
    }

    /// <summary>Writes text to a new file in a fresh temporary folder and gives its full path.</summary>
    public static string File(string name, string text)
    {
        string folder = Path.Combine(Path.GetTempPath(), "xmlparser-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, name);
        System.IO.File.WriteAllText(path, text);
        return path;
    }
}
