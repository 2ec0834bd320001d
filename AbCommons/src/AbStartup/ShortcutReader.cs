using System.Collections.Generic;
using System.IO;
using System.Text;

namespace AbStartup
{
    /// <summary>
    /// Reads target and arguments of a shell link (.lnk) file, as laid down in [MS-SHLLINK].
    /// </summary>
    internal static class ShortcutReader
    {
        private const uint HasLinkTargetIdList = 0x01;
        private const uint HasLinkInfo = 0x02;
        private const uint HasArguments = 0x20;
        private const uint IsUnicode = 0x80;
        private const uint VolumeIdAndLocalBasePath = 0x01;

        /// <summary>
        /// The target is null when the link names no local file.
        /// </summary>
        internal static (string Target, string Arguments) Read(string path)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                Stream stream = reader.BaseStream;
                stream.Position = 0x14;
                uint flags = reader.ReadUInt32();
                stream.Position = 0x4C;
                if ((flags & HasLinkTargetIdList) != 0)
                {
                    int idListSize = reader.ReadUInt16();
                    stream.Position += idListSize;
                }

                string target = null;
                if ((flags & HasLinkInfo) != 0)
                {
                    long start = stream.Position;
                    uint[] info = new uint[9];
                    for (int i = 0; i < 7; i++)
                    {
                        info[i] = reader.ReadUInt32();
                    }

                    // info: size, header size, flags, volume id, local base path, network link, path suffix
                    // offsets; headers from 0x24 bytes on add the unicode offsets of base path and suffix.
                    if ((info[2] & VolumeIdAndLocalBasePath) != 0)
                    {
                        bool unicode = info[1] >= 0x24;
                        if (unicode)
                        {
                            info[7] = reader.ReadUInt32();
                            info[8] = reader.ReadUInt32();
                        }

                        target = ReadString(reader, start + info[unicode ? 7 : 4], unicode) + ReadString(reader, start + info[unicode ? 8 : 6], unicode);
                    }

                    stream.Position = start + info[0];
                }

                // String data: name, relative path, working directory, arguments, each there when flagged.
                string arguments = null;
                for (uint flag = 0x04; flag <= HasArguments; flag <<= 1)
                {
                    if ((flags & flag) != 0)
                    {
                        int count = reader.ReadUInt16();
                        arguments = (flags & IsUnicode) != 0
                            ? Encoding.Unicode.GetString(reader.ReadBytes(count * 2))
                            : Encoding.Default.GetString(reader.ReadBytes(count));
                    }
                }

                return (target, (flags & HasArguments) != 0 ? arguments : null);
            }
        }

        private static string ReadString(BinaryReader reader, long position, bool unicode)
        {
            reader.BaseStream.Position = position;
            var bytes = new List<byte>();
            int size = unicode ? 2 : 1;
            byte[] c;
            while ((c = reader.ReadBytes(size)).Length == size && (c[0] | c[size - 1]) != 0)
            {
                bytes.AddRange(c);
            }

            return (unicode ? Encoding.Unicode : Encoding.Default).GetString(bytes.ToArray());
        }
    }
}
