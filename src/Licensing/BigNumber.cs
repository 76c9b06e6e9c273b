using System;
using System.ComponentModel;
using System.Numerics;

namespace Licensing
{
	internal partial class ConfigWriter : LicenseProvider
	{
		internal partial class BigNumber
		{
			internal enum Sign
			{
				Negative = -1,
				Zero,
				Positive
			}

			internal BigNumber ModPow(BigNumber exponent, BigNumber modulus)
			{
				return Kernel.FromInteger(BigInteger.ModPow(Kernel.ToInteger(this), Kernel.ToInteger(exponent), Kernel.ToInteger(modulus)));
			}

			/// <summary>
			/// The arithmetic behind the operators. The word-array Multiply works on the words
			/// directly; the rest goes through System.Numerics.BigInteger. No result is negative:
			/// the operators check the order before they subtract.
			/// </summary>
			internal static class Kernel
			{
				internal static BigInteger ToInteger(BigNumber value)
				{
					BigInteger result = BigInteger.Zero;
					for (int i = (int)value.wordCount - 1; i >= 0; i--)
					{
						result = (result << 32) | value.words[i];
					}
					return result;
				}

				internal static BigNumber FromInteger(BigInteger value)
				{
					byte[] bytes = value.ToByteArray();
					Array.Reverse(bytes);
					return new BigNumber(bytes);
				}

				internal static BigNumber Add(BigNumber left, BigNumber right)
				{
					return FromInteger(ToInteger(left) + ToInteger(right));
				}

				internal static BigNumber Subtract(BigNumber left, BigNumber right)
				{
					return FromInteger(ToInteger(left) - ToInteger(right));
				}

				internal static Sign Compare(BigNumber left, BigNumber right)
				{
					return (Sign)Math.Sign(ToInteger(left).CompareTo(ToInteger(right)));
				}

				internal static uint DwordMod(BigNumber value, uint divisor)
				{
					return (uint)(ToInteger(value) % divisor);
				}

				internal static BigNumber DwordDivide(BigNumber value, uint divisor)
				{
					return FromInteger(ToInteger(value) / divisor);
				}

				/// <summary>
				/// Returns the quotient, then the remainder.
				/// </summary>
				internal static BigNumber[] DivMod(BigNumber dividend, BigNumber divisor)
				{
					BigInteger remainder;
					BigInteger quotient = BigInteger.DivRem(ToInteger(dividend), ToInteger(divisor), out remainder);
					return new BigNumber[] { FromInteger(quotient), FromInteger(remainder) };
				}

				/// <summary>
				/// Adds the product of the two word runs, least significant word first, into
				/// product from productOffset on. product needs leftLength + rightLength words.
				/// </summary>
				internal static void Multiply(uint[] left, uint leftOffset, uint leftLength, uint[] right, uint rightOffset, uint rightLength, uint[] product, uint productOffset)
				{
					for (uint i = 0u; i < leftLength; i++)
					{
						ulong carry = 0uL;
						for (uint j = 0u; j < rightLength; j++)
						{
							carry += (ulong)left[leftOffset + i] * right[rightOffset + j] + product[productOffset + i + j];
							product[productOffset + i + j] = (uint)carry;
							carry >>= 32;
						}
						product[productOffset + i + rightLength] = (uint)carry;
					}
				}

				internal static BigNumber MultiplyByDword(BigNumber value, uint factor)
				{
					return FromInteger(ToInteger(value) * factor);
				}

				internal static BigNumber LeftShift(BigNumber value, int shift)
				{
					return FromInteger(ToInteger(value) << shift);
				}

				internal static BigNumber RightShift(BigNumber value, int shift)
				{
					return FromInteger(ToInteger(value) >> shift);
				}
			}
		}
	}
}
