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

}
