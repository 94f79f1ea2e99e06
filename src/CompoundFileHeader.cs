using System.Runtime.InteropServices;

namespace Word.Editor.Doc
{
    /// <summary>
    /// Fields are laid out in declaration order with Pack = 1, so no padding is ever inserted and
    /// each field's offset matches its byte position in the file header. The marshaled size works
    /// out to 512 bytes: 8 + 16 + 5 × 2 + 6 + 9 × 4 + 436. Reordering, adding or resizing any field
    /// shifts every later offset and changes that total, so the values would be read from the wrong
    /// bytes. The fixed-length arrays are marshaled by value with exactly their SizeConst bytes, so
    /// a byte[] of any other length breaks the size as well. DIFAT is kept as raw bytes: 436 is 109
    /// four-byte sector locations, which must be decoded in groups of four. Marshaling copies bytes
    /// without reordering them, so the integer fields come out right only on a little-endian host,
    /// which matches the file's 0xFFFE byte order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CompoundFileHeader
    {
        /// <summary>
        /// This signature field identifies the file format. 
        /// The value MUST be D0-CF-11-E0-A1-B1-1A-E1.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] HeaderSignature;

        /// <summary>
        /// This field must contain zeroes. 
        /// This value is implementation-specific and does not affect the compound file structure.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] HeaderCLSID;

        /// <summary>
        /// This field must contain a value of 003EH. 
        /// This value is implementation-specific and does not affect the compound file structure.
        /// </summary>
        public ushort MinorVersion;

        /// <summary>
        /// This field must contain the version number of the binary file format. 
        /// The value MUST be 0x0003 or 0x0004. 
        /// The value 0x0004 implies the sector size is 4096 bytes for this compound file version
        /// </summary>
        public ushort MajorVersion;

        /// <summary>
        /// This field MUST contain the value of 0xFFFE, 
        /// which means little-endian byte order is used for integer fields in this file.
        /// </summary>
        public ushort ByteOrder;

        /// <summary>
        /// A 2-byte unsigned integer. 
        /// This value represents the sector size of the compound file, 
        /// expressed in Sector Shift units. 
        /// The value 0x0009 (sector size of 512 bytes, or 2 to the power of 9, expressed in bytes)
        /// or 0x000C (sector size of 4096 bytes, or 2 to the power of 12, expressed in bytes)
        /// </summary>
        public ushort SectorShift;

        /// <summary>
        /// A 2-byte unsigned integer. 
        /// This field represents the sector size of the mini-streams in the compound file, 
        /// expressed in Mini-Sector Shift units. 
        /// The value of this field MUST be 0x0006 (mini-sector size of 64 bytes, or 2 to the power of 6, expressed in bytes)
        /// </summary>
        public ushort MiniSectorShift;

        /// <summary>
        /// A 6-byte field. This field is unused and MUST be set to zero.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] Reserved;

        /// <summary>
        /// A 32-bit unsigned integer. 
        /// This integer field contains the count of the number of directory sectors in the compound file. 
        /// If version in the MajorVersion is 0x0003, this field MUST be set to 0x00000000, 
        /// and implementations MUST ignore this field.
        /// </summary>
        public uint NumberOfDirectorySectors;

        /// <summary>
        /// A 32-bit unsigned integer. 
        /// This field contains the count of the number of FAT sectors in the compound file.
        /// </summary>
        public uint NumberOfFATSectors;

        /// <summary>
        /// A 32-bit unsigned integer. 
        /// This field contains the starting sector number for the directory stream.
        /// </summary>
        public uint FirstDirectorySectorLocation;

        /// <summary>
        /// A 32-bit unsigned integer. 
        /// When a compound file is opened in transacted mode, 
        /// this field contains a sequence number. 
        /// Implementations SHOULD ignore this field.
        /// </summary>
        public uint TransactionSignatureNumber;

        /// <summary>
        /// A 32-bit unsigned integer. 
        /// This field MUST be set to 0x00001000. 
        /// This field specifies the maximum size of a user-defined data stream allocated from the mini FAT and mini stream, 
        /// and that cutoff is 4096 bytes. 
        /// Any user-defined data stream larger than or equal to this cutoff size must be allocated as normal sectors from the FAT.
        /// </summary>
        public uint MiniStreamCutoffSize;

        /// <summary>
        /// A 32-bit unsigned integer. 
        /// This field contains the starting sector number for the mini FAT.
        /// </summary>
        public uint FirstMiniFATSectorLocation;

        /// <summary>
        /// A 32-bit unsigned integer. 
        /// This field contains the count of the number of mini FAT sectors in the compound file.
        /// </summary>
        public uint NumberOfMiniFATSectors;

        /// <summary>
        /// A 32-bit unsigned integer. 
        /// This field contains the starting sector number for the DIFAT.
        /// </summary>
        public uint FirstDIFATSectorLocation;

        /// <summary>
        /// A 32-bit unsigned integer. 
        /// This integer field contains the count of the number of DIFAT sectors in the compound file.
        /// </summary>
        public uint NumberOfDIFATSectors;

        /// <summary>
        /// This array of 32-bit integer fields contains the first 109 FAT sector locations of the compound file.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 436)]
        public byte[] DIFAT;
    }
}
