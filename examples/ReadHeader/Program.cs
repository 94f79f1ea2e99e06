/*
 * Loads a 512-byte header from disk and copies it into a CompoundFileHeader by pinning the buffer
 * and marshaling from its address. It then writes each field to the console, showing array fields
 * as hyphen-separated hex. Up to 109 DIFAT entries are decoded as 32-bit values. The pin is
 * released before printing, so printing reads only the managed copy.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Word.Editor.Doc;

namespace ReadHeader
{
    /// <summary>
    /// Reads the first 512 bytes of the file named on the command line into a
    /// <see cref="CompoundFileHeader"/> and prints its fields in declaration order.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var bytes = new byte[512];
            using (var stream = File.OpenRead(args[0]))
            {
                // ReadExactly throws EndOfStreamException when the file holds fewer than 512
                // bytes, so the struct is never built from a partly filled buffer.
                stream.ReadExactly(bytes);
            }

            // Pinning keeps the garbage collector from moving the array while PtrToStructure
            // copies from its raw address.
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            CompoundFileHeader header;
            try
            {
                header = Marshal.PtrToStructure<CompoundFileHeader>(handle.AddrOfPinnedObject());
            }
            finally
            {
                // Freeing in finally releases the pin even when marshaling throws.
                handle.Free();
            }

            Console.WriteLine($"HeaderSignature: {BitConverter.ToString(header.HeaderSignature)}");
            Console.WriteLine($"HeaderCLSID: {BitConverter.ToString(header.HeaderCLSID)}");
            Console.WriteLine($"MinorVersion: {header.MinorVersion}");
            Console.WriteLine($"MajorVersion: {header.MajorVersion}");
            Console.WriteLine($"ByteOrder: {header.ByteOrder}");
            Console.WriteLine($"SectorShift: {header.SectorShift}");
            Console.WriteLine($"MiniSectorShift: {header.MiniSectorShift}");
            Console.WriteLine($"Reserved: {BitConverter.ToString(header.Reserved)}");
            Console.WriteLine($"NumberOfDirectorySectors: {header.NumberOfDirectorySectors}");
            Console.WriteLine($"NumberOfFATSectors: {header.NumberOfFATSectors}");
            Console.WriteLine($"FirstDirectorySectorLocation: {header.FirstDirectorySectorLocation}");
            Console.WriteLine($"TransactionSignatureNumber: {header.TransactionSignatureNumber}");
            Console.WriteLine($"MiniStreamCutoffSize: {header.MiniStreamCutoffSize}");
            Console.WriteLine($"FirstMiniFATSectorLocation: {header.FirstMiniFATSectorLocation}");
            Console.WriteLine($"NumberOfMiniFATSectors: {header.NumberOfMiniFATSectors}");
            Console.WriteLine($"FirstDIFATSectorLocation: {header.FirstDIFATSectorLocation}");
            Console.WriteLine($"NumberOfDIFATSectors: {header.NumberOfDIFATSectors}");
            // The header array holds at most 109 four-byte entries, so the count is capped there;
            // with 3 FAT sectors, entries 0 to 2 print.
            for (int i = 0; i < Math.Min(header.NumberOfFATSectors, 109); i++)
            {
                Console.WriteLine($"DIFAT[{i}]: {BitConverter.ToUInt32(header.DIFAT, 4 * i)}");
            }
        }
    }
}
