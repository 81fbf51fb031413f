using System;
using System.Collections.Generic;

namespace Lorrorio.Core
{
	/// <summary>
	/// LZF compression (the public-domain liblzf format): literal runs of up to 32 bytes and back references
	/// of 3 to 264 bytes up to 8 KB behind. Decompress(Compress(x)) gives x back.
	/// </summary>
	public static class CLZF2
	{
		const int HLOG = 14;
		const int HSIZE = 1 << HLOG;
		const int MAX_LIT = 1 << 5;
		const int MAX_OFF = 1 << 13;
		const int MAX_REF = (1 << 8) + (1 << 3);

		public static byte[] Compress(byte[] input)
		{
			int length = input.Length;
			byte[] output = new byte[length + length / MAX_LIT + 2];
			int[] table = new int[HSIZE];
			for (int i = 0; i < HSIZE; i++)
				table[i] = -1;

			int ip = 0;
			int op = 1;
			int lit = 0;

			while (ip < length - 2)
			{
				int h = Hash(input, ip);
				int reference = table[h];
				table[h] = ip;
				int off = ip - reference - 1;

				if (reference >= 0 && off < MAX_OFF
					&& input[reference] == input[ip]
					&& input[reference + 1] == input[ip + 1]
					&& input[reference + 2] == input[ip + 2])
				{
					int len = 2;
					int maxlen = length - ip - len;
					if (maxlen > MAX_REF)
						maxlen = MAX_REF;

					// close the literal run
					output[op - lit - 1] = (byte)(lit - 1);
					if (lit == 0)
						op--;

					do
						len++;
					while (len < maxlen && input[reference + len] == input[ip + len]);

					len -= 2;
					ip++;

					if (len < 7)
					{
						output[op++] = (byte)((off >> 8) + (len << 5));
					}
					else
					{
						output[op++] = (byte)((off >> 8) + (7 << 5));
						output[op++] = (byte)(len - 7);
					}
					output[op++] = (byte)off;

					lit = 0;
					op++;
					ip += len + 1;
				}
				else
				{
					lit++;
					output[op++] = input[ip++];
					if (lit == MAX_LIT)
					{
						output[op - lit - 1] = (byte)(lit - 1);
						lit = 0;
						op++;
					}
				}
			}

			while (ip < length)
			{
				lit++;
				output[op++] = input[ip++];
				if (lit == MAX_LIT)
				{
					output[op - lit - 1] = (byte)(lit - 1);
					lit = 0;
					op++;
				}
			}

			output[op - lit - 1] = (byte)(lit - 1);
			if (lit == 0)
				op--;

			byte[] result = new byte[op];
			Array.Copy(output, result, op);
			return result;
		}

		public static byte[] Decompress(byte[] input)
		{
			List<byte> output = new List<byte>(input.Length * 2);
			int ip = 0;

			while (ip < input.Length)
			{
				int ctrl = input[ip++];
				if (ctrl < MAX_LIT)
				{
					ctrl++;
					if (ip + ctrl > input.Length)
						throw new ArgumentException("LZF data ends inside a literal run");
					for (int i = 0; i < ctrl; i++)
						output.Add(input[ip++]);
				}
				else
				{
					int len = ctrl >> 5;
					if (len == 7)
					{
						if (ip >= input.Length)
							throw new ArgumentException("LZF data ends inside a back reference");
						len += input[ip++];
					}
					if (ip >= input.Length)
						throw new ArgumentException("LZF data ends inside a back reference");
					int reference = output.Count - ((ctrl & 0x1f) << 8) - 1 - input[ip++];
					if (reference < 0)
						throw new ArgumentException("LZF back reference before the start of the data");
					len += 2;
					for (int i = 0; i < len; i++)
						output.Add(output[reference + i]);
				}
			}

			return output.ToArray();
		}

		static int Hash(byte[] data, int i)
		{
			uint v = (uint)((data[i] << 16) | (data[i + 1] << 8) | data[i + 2]);
			return (int)((v * 2654435761u) >> (32 - HLOG));
		}
	}
}
