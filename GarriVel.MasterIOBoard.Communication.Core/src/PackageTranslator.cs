/*
 * Packs a 12-byte command into 9 bytes: the first six are copied unchanged, and each later pair is
 * merged into one byte.
 */
using System;

namespace GarriVel.MasterIOBoard.Communication.Core
{
    public static class PackageTranslator
    {
        public static byte[] FromExplicit12CommandsToOptimized9CommandsFormat(byte[] entry)
        {
            byte[] output = new byte[9]; // output is 9 bytes.
            System.Array.Copy(entry, 0, output, 0, 6);

            // Upper nibbles only: entry[6]=0xAB and entry[7]=0xCD give 0xAC. The entry must be at
            // least 12 bytes long.
            output[6] = (byte)((entry[6] & 0xF0));
            output[6] |= (byte)((entry[7] & 0xF0) >> 4);

            output[7] = (byte)((entry[8] & 0xF0));
            output[7] |= (byte)((entry[9] & 0xF0) >> 4);

            output[8] = (byte)((entry[10] & 0xF0));
            output[8] |= (byte)((entry[11] & 0xF0) >> 4);
            
            return output;
        }

    }
}
