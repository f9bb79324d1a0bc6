using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

// Saves objects as AES-encrypted JSON. Load throws on a missing or damaged file (callers fall back to defaults).
public static class FileEncryption
{
    private static readonly byte[] Key = Encoding.ASCII.GetBytes("HexMapGameSaveDataEncryptKey#01!");
    private static readonly byte[] IV = Encoding.ASCII.GetBytes("HexMapSaveIV#16b");

    public static void Save<T>(T obj, string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (var aes = Aes.Create())
        {
            aes.Key = Key;
            File.WriteAllBytes(path, aes.EncryptCbc(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj)), IV));
        }
    }

    public static T Load<T>(string path)
    {
        using (var aes = Aes.Create())
        {
            aes.Key = Key;
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(aes.DecryptCbc(File.ReadAllBytes(path), IV)));
        }
    }
}
