/*
 * Scrambles currBlock in place and returns it, XORing each byte with prevBlock[1], the preceding
 * input byte plus 3, and a generated byte; prevBlock needs at least 3 bytes.
 */
using System;

internal static class ByteScrambler
{
    public static byte[] Scramble(byte[] prevBlock, byte[] currBlock)
    {
        unchecked
        {
            byte prevByte = prevBlock[1];
            int currBlockLen = currBlock.Length;
            // For a 5-byte block with prevBlock[1] = 0x10 this starts as 16 ^ 23 = 0x07; after
            // each byte it holds that byte's value before scrambling.
            byte feelByte = (byte)((currBlockLen + 11) ^ (prevByte + 7));

            uint workingKey = (uint)(prevBlock[0] | prevBlock[2] << 8) + (uint)(feelByte << 3);

            UInt16 temporary = 0;

            for (int i = 0; i < currBlockLen; i++)
            {
                if ((i & 1) == 0)
                {
                    // Each step wraps mod 2^32 and yields 16 bits: the low byte serves the even
                    // position and the high byte the following odd one.
                    workingKey = (workingKey * 214013) + 2531011;
                    temporary = (UInt16)(workingKey >> 16);
                }

                byte bytes = (byte)temporary;
                temporary = (UInt16)(temporary >> 8);

                byte cellValue = currBlock[i];

                currBlock[i] = (byte)(cellValue ^ prevByte ^ (feelByte + 3) ^ bytes);
                feelByte = (byte)(cellValue);
            }

            return currBlock;
        }
    }
}
