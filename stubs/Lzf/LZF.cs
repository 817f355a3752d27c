// Stand-in for the LZF library that XmlDocument calls (no registry serves one): a small decompressor of the LZF format.
namespace Lzf
{
    public class LZF
    {
        // A control byte below 32 starts a run of control+1 literal bytes; otherwise its top three bits are a length
        // (7: add the next byte) and its low five bits and the next byte an offset back; length+2 bytes are copied from there.
        public int Decompress(byte[] input, int inputLength, int inputOffset, byte[] output, int outputLength)
        {
            int ip = inputOffset, op = 0;
            while (ip < inputLength)
            {
                int ctrl = input[ip++];
                if (ctrl < 32)
                {
                    for (int i = 0; i <= ctrl; i++) output[op++] = input[ip++];
                    continue;
                }
                int len = ctrl >> 5;
                if (len == 7) len += input[ip++];
                int from = op - ((ctrl & 0x1f) << 8) - input[ip++] - 1;
                for (int i = 0; i < len + 2; i++) output[op++] = output[from++];
            }
            return op;
        }
    }
}
