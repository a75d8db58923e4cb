/*
 * Holds part of the provider's unsigned big-number arithmetic: modular exponentiation plus
 * word-level add, subtract, multiply, divide and shift helpers. Each helper sizes its result for
 * the worst case, fills words from the lowest, then calls Normalize so that wordCount never counts
 * top zero words. Compare relies on this when it judges by word count first. DivMod builds its
 * long division from ShiftLeft, Compare and Subtract.
 */
using System;
using System.ComponentModel;

namespace Licensing
{
	internal partial class ActivationLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Unsigned big numbers for the signature check: words holds 32-bit words, lowest first, of
		/// which wordCount are in use.
		/// </summary>
		internal partial class BigInteger
		{
			internal enum Sign
			{
				Negative = -1,
				Zero = 0,
				Positive = 1
			}

			/// <summary>
			/// Drops the zero words at the top, keeping at least one.
			/// </summary>
			private void Normalize()
			{
				// At least one word is kept, so zero is one word holding 0; for example, wordCount
				// 3 over words {5, 0, 0} becomes 1.
				while (wordCount > 1 && words[wordCount - 1] == 0)
				{
					wordCount--;
				}
			}

			/// <summary>
			/// this ^ exponent mod modulus, by square and multiply over the exponent's bits, lowest first.
			/// </summary>
			public BigInteger ModPow(BigInteger exponent, BigInteger modulus)
			{
				BigInteger result = new BigInteger(1u);
				BigInteger power = this % modulus;
				int bits = exponent.BitLength();
				// Example, 3^5 mod 7 with exponent bits 101: bit 0 makes result 3 and power 2, bit
				// 1 only squares power to 4, and bit 2 makes result 3 * 4 % 7 = 5, which is 243
				// mod 7.
				for (int i = 0; i < bits; i++)
				{
					if (exponent.TestBit(i))
					{
						result = result * power % modulus;
					}
					power = power * power % modulus;
				}
				// With a zero exponent the loop never runs, and this last % turns the 1 into 0
				// when the modulus is 1.
				return result % modulus;
			}

			private static class BigIntegerMath
			{
				private static uint Word(BigInteger value, uint index)
				{
					return index < value.wordCount ? value.words[index] : 0u;
				}

				internal static Sign Compare(BigInteger left, BigInteger right)
				{
					left.Normalize();
					right.Normalize();
					if (left.wordCount != right.wordCount)
					{
						return left.wordCount > right.wordCount ? Sign.Positive : Sign.Negative;
					}
					for (int i = (int)left.wordCount - 1; i >= 0; i--)
					{
						if (left.words[i] != right.words[i])
						{
							return left.words[i] > right.words[i] ? Sign.Positive : Sign.Negative;
						}
					}
					return Sign.Zero;
				}

				internal static BigInteger Add(BigInteger left, BigInteger right)
				{
					uint length = Math.Max(left.wordCount, right.wordCount);
					BigInteger sum = new BigInteger(Sign.Positive, length + 1);
					ulong carry = 0;
					for (uint i = 0; i < length; i++)
					{
						carry += (ulong)Word(left, i) + Word(right, i);
						sum.words[i] = (uint)carry;
						carry >>= 32;
					}
					sum.words[length] = (uint)carry;
					sum.Normalize();
					return sum;
				}

				/// <summary>
				/// left - right, for left not below right.
				/// </summary>
				internal static BigInteger Subtract(BigInteger left, BigInteger right)
				{
					BigInteger difference = new BigInteger(Sign.Positive, left.wordCount);
					long borrow = 0;
					for (uint i = 0; i < left.wordCount; i++)
					{
						// Example, {0, 1} minus {1}: word 0 is -1, stored as 0xFFFFFFFF with a
						// borrow, and word 1 is 1 - 0 - 1 = 0, so the result is 0xFFFFFFFF.
						long word = (long)left.words[i] - Word(right, i) - borrow;
						borrow = word < 0 ? 1 : 0;
						difference.words[i] = (uint)word;
					}
					difference.Normalize();
					return difference;
				}

				/// <summary>
				/// Adds x * y into d from dOffset on; d must hold xLength + yLength words there.
				/// </summary>
				internal static void MultiplyWords(uint[] x, uint xOffset, uint xLength, uint[] y, uint yOffset, uint yLength, uint[] d, uint dOffset)
				{
					for (uint i = 0; i < xLength; i++)
					{
						ulong carry = 0;
						for (uint j = 0; j < yLength; j++)
						{
							carry += (ulong)x[xOffset + i] * y[yOffset + j] + d[dOffset + i + j];
							d[dOffset + i + j] = (uint)carry;
							carry >>= 32;
						}
						// The row's last carry is stored, not added, into the word above the row,
						// which no earlier row has written.
						d[dOffset + i + yLength] = (uint)carry;
					}
				}

				internal static BigInteger MultiplyByWord(BigInteger value, uint factor)
				{
					BigInteger product = new BigInteger(Sign.Positive, value.wordCount + 1);
					MultiplyWords(value.words, 0, value.wordCount, new[] { factor }, 0, 1, product.words, 0);
					product.Normalize();
					return product;
				}

				internal static uint ModWord(BigInteger value, uint divisor)
				{
					ulong remainder = 0;
					for (int i = (int)value.wordCount - 1; i >= 0; i--)
					{
						// remainder stays below divisor, so shifting it up 32 bits fits in a
						// ulong. For example, {1, 1}, which is 2^32 + 1, mod 10 gives 1 after the
						// top word, then 4294967297 % 10 = 7.
						remainder = ((remainder << 32) | value.words[i]) % divisor;
					}
					return (uint)remainder;
				}

				internal static BigInteger DivideByWord(BigInteger value, uint divisor)
				{
					BigInteger quotient = new BigInteger(Sign.Positive, value.wordCount);
					ulong remainder = 0;
					for (int i = (int)value.wordCount - 1; i >= 0; i--)
					{
						remainder = (remainder << 32) | value.words[i];
						quotient.words[i] = (uint)(remainder / divisor);
						remainder %= divisor;
					}
					quotient.Normalize();
					return quotient;
				}

				/// <summary>
				/// Quotient and remainder, by long division one bit at a time.
				/// </summary>
				internal static BigInteger[] DivMod(BigInteger value, BigInteger divisor)
				{
					if (divisor == 0u)
					{
						throw new DivideByZeroException();
					}
					BigInteger quotient = new BigInteger(Sign.Positive, value.wordCount);
					BigInteger remainder = new BigInteger(0u);
					// Working from the top bit down, each bit is shifted into remainder, and once
					// remainder reaches divisor it is reduced and that quotient bit is set. For 13
					// / 5 over bits 1101, the remainders are 1, 3, then 6 - 5 = 1 with bit 1 set,
					// then 3, giving quotient 2 and remainder 3.
					for (int i = value.BitLength() - 1; i >= 0; i--)
					{
						remainder = ShiftLeft(remainder, 1);
						if (value.TestBit(i))
						{
							remainder.words[0] |= 1u;
						}
						if (Compare(remainder, divisor) != Sign.Negative)
						{
							remainder = Subtract(remainder, divisor);
							quotient.words[i >> 5] |= 1u << (i & 31);
						}
					}
					quotient.Normalize();
					return new[] { quotient, remainder };
				}

				internal static BigInteger ShiftLeft(BigInteger value, int shift)
				{
					int wordShift = shift >> 5;
					int bitShift = shift & 31;
					BigInteger result = new BigInteger(Sign.Positive, value.wordCount + (uint)wordShift + 1);
					for (int i = 0; i < value.wordCount; i++)
					{
						ulong word = (ulong)value.words[i] << bitShift;
						result.words[i + wordShift] |= (uint)word;
						result.words[i + wordShift + 1] |= (uint)(word >> 32);
					}
					result.Normalize();
					return result;
				}

				internal static BigInteger ShiftRight(BigInteger value, int shift)
				{
					int wordShift = shift >> 5;
					int bitShift = shift & 31;
					if (wordShift >= value.wordCount)
					{
						return new BigInteger(0u);
					}
					BigInteger result = new BigInteger(Sign.Positive, value.wordCount - (uint)wordShift);
					for (int i = wordShift; i < value.wordCount; i++)
					{
						// Each word is paired with the one above it, taken as zero past the end,
						// so bits crossing the word boundary move down with it; a shift of 37 is
						// one whole word plus 5 bits.
						result.words[i - wordShift] = (uint)((((ulong)Word(value, (uint)i + 1) << 32) | value.words[i]) >> bitShift);
					}
					result.Normalize();
					return result;
				}
			}
		}
	}
}
