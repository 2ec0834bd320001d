using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;

namespace AbCommons.Helper
{
    /// <summary>
    /// JSON data kept as one entry of a password-protected zip file. Failures throw.
    /// </summary>
    public static class ZippedJsonSerializationHelper
    {
        /// <summary>
        /// Reads the entry of the zip back into an object.
        /// </summary>
        /// <exception cref="FileNotFoundException">The zip has no such entry.</exception>
        public static T DeserializeFromFileInZip<T>(string entryName, string zipPath, string password)
        {
            using (var zip = new ZipInputStream(File.OpenRead(zipPath)) { Password = password })
            {
                ZipEntry entry;
                while ((entry = zip.GetNextEntry()) != null)
                {
                    if (entry.Name == entryName)
                    {
                        return JsonConvert.DeserializeObject<T>(new StreamReader(zip).ReadToEnd());
                    }
                }
            }

            throw new FileNotFoundException("No such entry in the zip file.", entryName);
        }

        /// <summary>
        /// Writes the object as JSON into a new zip that holds only this entry (an existing file is replaced).
        /// </summary>
        public static void SerializeToFileInZip<T>(T data, string entryName, string zipPath, string password)
        {
            using (var zip = new ZipOutputStream(File.Create(zipPath)) { Password = password })
            {
                zip.PutNextEntry(new ZipEntry(entryName));
                var writer = new StreamWriter(zip);
                writer.Write(JsonConvert.SerializeObject(data));
                writer.Flush();
                zip.CloseEntry();
            }
        }
    }
}
