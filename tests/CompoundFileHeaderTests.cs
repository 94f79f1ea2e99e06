/*
 * Builds a 512-byte header in which every field holds a distinct value, then marshals it into
 * CompoundFileHeader the same way the ReadHeader example does. It checks the struct size and each
 * field against the bytes written. Marker bytes at the first and last position of each array field
 * catch fields that are shifted or have the wrong length.
 */
using System;
using System.Buffers.Binary;
using System.Runtime.InteropServices;
using Xunit;

namespace Word.Editor.Doc.Tests
{
    public class CompoundFileHeaderTests
    {
        [Fact]
        public void MarshalsEachFieldFromItsOffset()
        {
            byte[] signature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };
            // Nine 32-bit values fill offsets 40 to 75, and all but 0x1000 use four distinct
            // bytes, so an offset or byte-order error yields a different number.
            uint[] counts = { 0x01020304, 0x05060708, 0x090A0B0C, 0x0D0E0F10, 0x1000, 0x11121314, 0x15161718, 0x191A1B1C, 0x1D1E1F20 };
            var bytes = new byte[512];
            signature.CopyTo(bytes, 0);
            // Bytes 8 and 23 mark the first and last bytes of the 16-byte CLSID range, and bytes
            // 34 and 39 below do the same for Reserved.
            bytes[8] = 0x42;
            bytes[23] = 0x43;
            BinaryPrimitives.WriteUInt16LittleEndian(bytes.AsSpan(24), 0x003E);
            BinaryPrimitives.WriteUInt16LittleEndian(bytes.AsSpan(26), 0x0003);
            BinaryPrimitives.WriteUInt16LittleEndian(bytes.AsSpan(28), 0xFFFE);
            BinaryPrimitives.WriteUInt16LittleEndian(bytes.AsSpan(30), 0x0009);
            BinaryPrimitives.WriteUInt16LittleEndian(bytes.AsSpan(32), 0x0006);
            bytes[34] = 0x44;
            bytes[39] = 0x45;
            for (int i = 0; i < counts.Length; i++)
            {
                BinaryPrimitives.WriteUInt32LittleEndian(bytes.AsSpan(40 + 4 * i), counts[i]);
            }
            // Bytes 76 and 511 bound the DIFAT array, which must run to the end of the header.
            bytes[76] = 0x46;
            bytes[511] = 0x47;

            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            CompoundFileHeader header;
            try
            {
                header = Marshal.PtrToStructure<CompoundFileHeader>(handle.AddrOfPinnedObject());
            }
            finally
            {
                handle.Free();
            }

            Assert.Equal(512, Marshal.SizeOf<CompoundFileHeader>());
            Assert.Equal(signature, header.HeaderSignature);
            Assert.Equal(bytes[8..24], header.HeaderCLSID);
            Assert.Equal(
                new ushort[] { 0x003E, 0x0003, 0xFFFE, 0x0009, 0x0006 },
                new[] { header.MinorVersion, header.MajorVersion, header.ByteOrder, header.SectorShift, header.MiniSectorShift });
            Assert.Equal(bytes[34..40], header.Reserved);
            Assert.Equal(counts, new[]
            {
                header.NumberOfDirectorySectors, header.NumberOfFATSectors, header.FirstDirectorySectorLocation,
                header.TransactionSignatureNumber, header.MiniStreamCutoffSize, header.FirstMiniFATSectorLocation,
                header.NumberOfMiniFATSectors, header.FirstDIFATSectorLocation, header.NumberOfDIFATSectors,
            });
            Assert.Equal(bytes[76..], header.DIFAT);
        }
    }
}
