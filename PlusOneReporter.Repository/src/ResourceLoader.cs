using System;
using System.Collections.Generic;
using System.IO;

internal static partial class ResourceLoader {

    /// <summary>
    /// Starts with room for two entries, one per repository file name.
    /// </summary>
    private static readonly Dictionary<Int32, String> _keys = new Dictionary<Int32, String>(2);
    private static BinaryReader _reader;
    private static Byte[] _decoded;
    private static Int16 _length;
    private static Int32 _slot;
    private static Byte[] _tail;

    /// <summary>
    /// Gives the file name kept for a key: a path separator followed by the key itself, so the
    /// name is made from the number alone and nothing is decoded.
    /// </summary>
    internal static String Decode(Int32 key) {
        String name;
        if (!_keys.TryGetValue(key, out name)) {
            name = Path.DirectorySeparatorChar + key.ToString();
            _keys.Add(key, name);
        }
        return name;
    }

}
