/*
 * Licensing support for trial expiry, RSA key verification and unsigned big-integer arithmetic. A
 * timer callback counts uses under a shared lock and, once the limit and violation rules are met,
 * records an action code, saves the license, can show a message and can end the process.
 * RsaKeyVerifier loads key parts from XML or RSAParameters and checks PKCS#1-style signatures with
 * raw modular exponentiation. BigInteger holds its magnitude in 32-bit words, least significant
 * first, and passes the heavy arithmetic to BigIntegerMath.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Xml;

namespace Licensing;

internal partial class ActivationLicenseProvider : LicenseProvider
{
	private partial class LaunchCheckHandler
	{
		/// <summary>
		/// Timer callback that runs once per tick. All work happens under the SyncRoot lock, so
		/// handlers sharing it update state and Counters one at a time. The use count is raised and
		/// persisted on every tick. Nothing else happens until UseCount reaches
		/// policy.CacheMinutes. For example, with a limit of 30, ticks 1 through 29 return early.
		/// </summary>
		internal void OnTimerElapsed(object timerState)
		{
			int remaining = 0;
			string message = null;
			bool lockTaken = false;
			object syncObject = null;
			try
			{
				// The ref lockTaken form lets the finally block release the monitor only when it
				// was actually acquired.
				Monitor.Enter(syncObject = ActivationLicenseProvider.SyncRoot, ref lockTaken);
				state.UseCount++;
				LicenseCore.LicenseSession.GetInstance().SetUseCount(state.UseCount);
				ActivationLicenseProvider.StoreLicense(ref state, checkType, true, null);
				if (state.UseCount < policy.CacheMinutes)
				{
					return;
				}
				// counted makes this handler add at most one violation, however many later ticks
				// pass the limit.
				if (!counted)
				{
					Counters.violationCount++;
					counted = true;
				}
				// With EnableCheck01 set, enforcement waits until violationCount reaches
				// maxViolations. Without it, the first violation is enough.
				if ((policy.EnableCheck01 && Counters.maxViolations <= Counters.violationCount) || (!policy.EnableCheck01 && Counters.violationCount > 0))
				{
					if (policy != null && policy.ForceRefresh)
					{
						LicenseCore.LicenseSession.GetInstance().SetAction(ActionCodes.ActionCode.ForcedExpiry);
					}
					else
					{
						LicenseCore.LicenseSession.GetInstance().SetAction(ActionCodes.ActionCode.TrialExpired);
					}
					if (LicenseCore.LicenseSession.GetInstance().GetHostKind() == HostEnvironment.HostKind.HDD)
					{
						LicenseCore.LicenseSession.GetInstance().SaveToDisk(LicenseCore.LicenseSession.GetInstance().GetLicenseKey());
					}
					if (LicenseCore.LicenseSession.GetInstance().GetHostKind() == HostEnvironment.HostKind.ExternalAssembly)
					{
						LicenseCore.LicenseSession.GetInstance().SaveToAssembly(LicenseCore.LicenseSession.GetInstance().GetLicenseKey());
					}
					// The timer is disposed before any message or termination, so no further ticks
					// run this path.
					ExpiryTimer.Dispose();
					if (policy.EnableCheck12)
					{
						// Worked example: a limit of 30 and a UseCount of 32 give -2, which is
						// clamped to 0 for the message.
						remaining = policy.CacheMinutes - state.UseCount;
						if (remaining < 0)
						{
							remaining = 0;
						}
						message = policy.TrialText;
						message = message.Replace(LicenseDefaults.StoredValue25, state.UseCount.ToString());
						message = message.Replace(LicenseDefaults.StoredValue26, policy.CacheMinutes.ToString());
						message = message.Replace(LicenseDefaults.StoredValue17, remaining.ToString());
						if (policy.EnableCheck04)
						{
							if (ActivationLicenseProvider.IsActivated)
							{
								// The due time is taken from SelectedDriveIndex, and the timer
								// repeats every 30000 ms.
								ReminderTimer.shutdownTimer = new Timer(new ReminderTimer().OnShutdownTimer, null, ActivationLicenseProvider.SelectedDriveIndex, 30000);
							}
							try
							{
								// Failures while disabling the main window are ignored so that the
								// message is still shown.
								ActivationLicenseProvider.EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
							}
							catch
							{
							}
						}
						ActivationLicenseProvider.ShowMessage(message);
					}
					LicenseCore.LicenseSession.ReportLicenseFailure();
					// Without EnableCheck04 the process keeps running after the failure is
					// reported.
					if (!policy.EnableCheck04)
					{
						return;
					}
					try
					{
						// Exit code 1. Any exception from the call is swallowed.
						ActivationLicenseProvider.TerminateProcess(ActivationLicenseProvider.GetCurrentProcess(), 1);
					}
					catch
					{
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncObject);
				}
			}
		}
	}

	/// <summary>
	/// The attribute makes LicenseManager.Validate resolve ActivationLicenseProvider for this type.
	/// Validate throws a LicenseException when no valid license is granted, and its returned
	/// license is not kept.
	/// </summary>
	[LicenseProvider(typeof(ActivationLicenseProvider))]
	private class LicenseValidator
	{
		private void ValidateLicense()
		{
			License license = System.ComponentModel.LicenseManager.Validate(typeof(ActivationLicenseProvider), this);
		}
	}

	/// <summary>
	/// License object that carries only the key string it was created with. Dispose releases
	/// nothing.
	/// </summary>
	internal class TrialLicense : License
	{
		private object provider;

		private string key;

		internal object Tag;

		public override string LicenseKey => key;

		public TrialLicense(object licenseProvider, string licenseKey)
		{
			provider = licenseProvider;
			key = licenseKey;
		}

		public override void Dispose()
		{
		}
	}

	/// <summary>
	/// RSA implementation over the BigInteger class below. Every input and output block is exactly
	/// KeySizeBytes long, and values are read as unsigned big-endian numbers. No padding is added
	/// by EncryptValue or DecryptValue.
	/// </summary>
	internal class RsaKeyVerifier : RSA
	{
		private const int KeyFormatV1 = 1;

		private const int KeyFormatV2 = 2;

		/// <summary>
		/// Compared byte for byte against the 18 bytes that precede the 16-byte hash in a verified
		/// block.
		/// </summary>
		internal static byte[] Md5DigestInfoPrefix;

		internal int KeySizeBytes;

		internal BigInteger Modulus;

		internal BigInteger Exponent;

		internal BigInteger P;

		internal BigInteger Q;

		internal BigInteger DP;

		internal BigInteger DQ;

		internal BigInteger InverseQ;

		internal BigInteger D;

		public RsaKeyVerifier()
		{
			KeySizeBytes = 256;
		}

		/// <summary>
		/// The key size is given in bits and stored in bytes. For example, 1024 gives 128.
		/// </summary>
		public RsaKeyVerifier(int keySize)
		{
			KeySizeBytes = keySize / 8;
		}

		/// <summary>
		/// All key parts are cleared first, so parts missing from the XML stay null. Elements whose
		/// names match are decoded from base64. Any other element has its text skipped. The loop
		/// ends when MoveToContent reports no more content, and any node kind other than an element
		/// or end element raises ArgumentException.
		/// </summary>
		public override void FromXmlString(string xml)
		{
			StringReader input = new StringReader(xml);
			XmlTextReader xmlTextReader = new XmlTextReader(input);
			xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
			D = null;
			Modulus = Exponent = P = Q = DP = DQ = InverseQ = null;
			while (true)
			{
				XmlNodeType nodeType = xmlTextReader.MoveToContent();
				switch (nodeType)
				{
				case XmlNodeType.None:
					return;
				case XmlNodeType.Element:
					string name = xmlTextReader.Name;
					if (!ReadIntegerElement(xmlTextReader, name, Text2.FeatureFlags.GetString(9088), ref Modulus) && !ReadIntegerElement(xmlTextReader, name, Text2.FeatureFlags.GetString(9106), ref Exponent) && !ReadIntegerElement(xmlTextReader, name, Text2.FeatureFlags.GetString(9126), ref P) && !ReadIntegerElement(xmlTextReader, name, Text2.FeatureFlags.GetString(9132), ref Q) && !ReadIntegerElement(xmlTextReader, name, Text2.FeatureFlags.GetString(9138), ref DP) && !ReadIntegerElement(xmlTextReader, name, Text2.FeatureFlags.GetString(9146), ref DQ) && !ReadIntegerElement(xmlTextReader, name, Text2.FeatureFlags.GetString(9154), ref InverseQ) && !ReadIntegerElement(xmlTextReader, name, Text2.FeatureFlags.GetString(3992), ref D))
					{
						xmlTextReader.ReadString();
					}
					break;
				case XmlNodeType.EndElement:
					xmlTextReader.ReadEndElement();
					break;
				default:
					throw new ArgumentException();
				}
			}
		}

		/// <summary>
		/// Modulus and Exponent are always converted. Private parts stay null when the parameters
		/// omit them, which is the case for a public-only key.
		/// </summary>
		public override void ImportParameters(RSAParameters parameters)
		{
			Modulus = new BigInteger(parameters.Modulus);
			Exponent = new BigInteger(parameters.Exponent);
			P = ((!object.ReferenceEquals(parameters.P, null)) ? new BigInteger(parameters.P) : null);
			Q = ((!object.ReferenceEquals(parameters.Q, null)) ? new BigInteger(parameters.Q) : null);
			DP = ((!object.ReferenceEquals(parameters.DP, null)) ? new BigInteger(parameters.DP) : null);
			DQ = ((!object.ReferenceEquals(parameters.DQ, null)) ? new BigInteger(parameters.DQ) : null);
			InverseQ = ((!object.ReferenceEquals(parameters.InverseQ, null)) ? new BigInteger(parameters.InverseQ) : null);
			D = ((!object.ReferenceEquals(parameters.D, null)) ? new BigInteger(parameters.D) : null);
		}

		/// <summary>
		/// A private export expects every private part to have been loaded. Each array is minimal
		/// big-endian with no leading zero bytes.
		/// </summary>
		public override RSAParameters ExportParameters(bool includePrivateParameters)
		{
			RSAParameters result = default(RSAParameters);
			result.Modulus = Modulus.ToByteArray();
			result.Exponent = Exponent.ToByteArray();
			if (includePrivateParameters)
			{
				result.P = P.ToByteArray();
				result.Q = Q.ToByteArray();
				result.DP = DP.ToByteArray();
				result.DQ = DQ.ToByteArray();
				result.InverseQ = InverseQ.ToByteArray();
				result.D = D.ToByteArray();
			}
			return result;
		}

		/// <summary>
		/// Computes data^Exponent mod Modulus. The input must be exactly key-sized and numerically
		/// below the modulus.
		/// </summary>
		public byte[] RawPublicEncrypt(byte[] data)
		{
			if (data.Length != KeySizeBytes)
			{
				throw new ArgumentException(Text2.FeatureFlags.GetString(9174));
			}
			if (object.ReferenceEquals(Modulus, null))
			{
				throw new ArgumentException(Text2.FeatureFlags.GetString(9246));
			}
			BigInteger value = new BigInteger(data);
			if (value >= Modulus)
			{
				throw new ArgumentException(Text2.FeatureFlags.GetString(9272));
			}
			value = value.ModPow(Exponent, Modulus);
			byte[] bytes = value.ToByteArray();
			// ToByteArray drops leading zeros. For example, a 255-byte result with a 256-byte key
			// gets one zero byte prepended, so callers can index fixed positions.
			return PadLeft(bytes, KeySizeBytes);
		}

		/// <summary>
		/// Same checks as RawPublicEncrypt, but uses the private exponent D.
		/// </summary>
		public byte[] RawPrivateDecrypt(byte[] data)
		{
			if (data.Length != KeySizeBytes)
			{
				throw new ArgumentException(Text2.FeatureFlags.GetString(9174));
			}
			if (object.ReferenceEquals(D, null))
			{
				throw new ArgumentException(Text2.FeatureFlags.GetString(9318));
			}
			BigInteger value = new BigInteger(data);
			if (value >= Modulus)
			{
				throw new ArgumentException(Text2.FeatureFlags.GetString(9272));
			}
			value = value.ModPow(D, Modulus);
			byte[] bytes = value.ToByteArray();
			return PadLeft(bytes, KeySizeBytes);
		}

		/// <summary>
		/// Expected block layout: 00 01, a run of FF bytes, a 00 separator, then 34 bytes made of
		/// the 18-byte prefix and a 16-byte hash. With a 256-byte key the FF run is 256 - 2 - 1 -
		/// 34 = 219 bytes. Any other padding byte, a missing separator, or a tail of a length other
		/// than 34 returns false.
		/// </summary>
		public bool VerifyPkcs1Signature(byte[] hash, byte[] signature)
		{
			int signatureLength = signature.Length;
			if (signatureLength != KeySizeBytes)
			{
				return false;
			}
			byte[] block = RawPublicEncrypt(signature);
			if (block[0] != 0 || block[1] != 1)
			{
				return false;
			}
			int blockLength = block.Length;
			int index = 2;
			while (true)
			{
				if (index < blockLength - 1)
				{
					byte value = block[index];
					if (value != 0)
					{
						if (value != byte.MaxValue)
						{
							break;
						}
						index++;
						continue;
					}
					index++;
					int digestInfoLength = blockLength - index;
					if (digestInfoLength == 34)
					{
						if (block[index + 13] != 5)
						{
							return false;
						}
						// The byte at offset 13 must be 5 and is zeroed before the prefix
						// comparison. This changes only the local block.
						block[index + 13] = 0;
						if (!RangesEqual(block, index, Md5DigestInfoPrefix, 0, 18))
						{
							return false;
						}
						// Only the first 16 bytes of hash are compared.
						return RangesEqual(block, index + 18, hash, 0, 16);
					}
					return false;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// The digest comes from Text2.FeatureFlags.ComputeHash and must fit the 16-byte hash slot
		/// checked above.
		/// </summary>
		public bool VerifyData(byte[] data, byte[] signature)
		{
			byte[] hash = Text2.FeatureFlags.ComputeHash(data);
			return VerifyPkcs1Signature(hash, signature);
		}

		public override byte[] EncryptValue(byte[] data)
		{
			return RawPublicEncrypt(data);
		}

		public override byte[] DecryptValue(byte[] data)
		{
			return RawPrivateDecrypt(data);
		}

		public override string KeyExchangeAlgorithm => Text2.FeatureFlags.GetString(9360);

		public override string SignatureAlgorithm => Text2.FeatureFlags.GetString(9394);

		/// <summary>
		/// The size is fixed at construction, so assigning it always throws.
		/// </summary>
		public override int KeySize
		{
			get
			{
				return KeySizeBytes * 8;
			}
			set
			{
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// Only drops the references. No key material is overwritten.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			D = null;
			Modulus = Exponent = P = Q = DP = DQ = InverseQ = null;
		}

		/// <summary>
		/// There is no bounds checking, so callers must ensure both ranges hold count bytes.
		/// </summary>
		private bool RangesEqual(byte[] left, int leftOffset, byte[] right, int rightOffset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				if (left[i + leftOffset] != right[i + rightOffset])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the same array, not a copy, when it is already at least length bytes. Shorter
		/// input is right-aligned behind zero bytes.
		/// </summary>
		internal byte[] PadLeft(byte[] data, int length)
		{
			int dataLength = data.Length;
			if (dataLength >= length)
			{
				return data;
			}
			byte[] result = new byte[length];
			int padding = length - dataLength;
			for (int i = 0; i < padding; i++)
			{
				result[i] = 0;
			}
			Array.Copy(data, 0, result, padding, dataLength);
			return result;
		}

		/// <summary>
		/// Names are compared case-insensitively. On a match, the element text is read as base64
		/// and parsed as a big-endian number.
		/// </summary>
		private bool ReadIntegerElement(XmlReader reader, string name, string elementName, ref BigInteger value)
		{
			if (string.Compare(name, elementName, ignoreCase: true) != 0)
			{
				return false;
			}
			string text = reader.ReadString();
			byte[] bytes = Convert.FromBase64String(text);
			value = new BigInteger(bytes);
			return true;
		}

		static RsaKeyVerifier()
		{
			Md5DigestInfoPrefix = new byte[18]
			{
				48, 32, 48, 12, 6, 8, 42, 134, 72, 134,
				247, 13, 2, 0, 5, 0, 4, 16
			};
		}
	}

	internal partial class BigInteger
	{
		/// <summary>
		/// Number of words in use. The words array may be longer, as in the length-taking
		/// constructors.
		/// </summary>
		private uint wordCount = 1u;

		private uint[] words;

		/// <summary>
		/// The sign argument is not stored. The result is length zero words.
		/// </summary>
		public BigInteger(Sign sign, uint length)
		{
			words = new uint[length];
			wordCount = length;
		}

		public BigInteger(BigInteger value)
		{
			words = (uint[])value.words.Clone();
			wordCount = value.wordCount;
		}

		/// <summary>
		/// length must be at least value.wordCount. The extra capacity stays zero.
		/// </summary>
		public BigInteger(BigInteger value, uint length)
		{
			words = new uint[length];
			for (uint i = 0u; i < value.wordCount; i++)
			{
				words[i] = value.words[i];
			}
			wordCount = value.wordCount;
		}

		/// <summary>
		/// Bytes are big-endian. Full 4-byte groups are taken from the end of the array, and any 1
		/// to 3 leading bytes form the top word. For example, {01,02,03,04,05} gives words[0] =
		/// 0x02030405 and words[1] = 0x01.
		/// </summary>
		public BigInteger(byte[] data)
		{
			wordCount = (uint)(data.Length >> 2);
			int leftover = data.Length & 3;
			if (leftover != 0)
			{
				wordCount++;
			}
			words = new uint[wordCount];
			int index = data.Length - 1;
			int wordIndex = 0;
			while (index >= 3)
			{
				words[wordIndex] = (uint)((data[index - 3] << 24) | (data[index - 2] << 16) | (data[index - 1] << 8) | data[index]);
				index -= 4;
				wordIndex++;
			}
			switch (leftover)
			{
			case 1:
				words[wordCount - 1] = data[0];
				break;
			case 2:
				words[wordCount - 1] = (uint)((data[0] << 8) | data[1]);
				break;
			case 3:
				words[wordCount - 1] = (uint)((data[0] << 16) | (data[1] << 8) | data[2]);
				break;
			}
			Normalize();
		}

		public BigInteger(uint value)
		{
			uint[] array = new uint[1];
			array[0] = value;
			words = array;
		}

		public BigInteger(ulong value)
		{
			uint[] array = new uint[2];
			array[0] = (uint)value;
			array[1] = (uint)(value >> 32);
			words = array;
			wordCount = 2u;
			Normalize();
		}

		public static implicit operator BigInteger(uint value)
		{
			return new BigInteger(value);
		}

		/// <summary>
		/// Negative values are rejected because the type holds only unsigned magnitudes.
		/// </summary>
		public static implicit operator BigInteger(int value)
		{
			if (value < 0)
			{
				throw new ArgumentOutOfRangeException(Text2.FeatureFlags.GetString(9482));
			}
			return new BigInteger((uint)value);
		}

		public static implicit operator BigInteger(ulong value)
		{
			return new BigInteger(value);
		}

		public static BigInteger operator +(BigInteger left, BigInteger right)
		{
			if (left == 0u)
			{
				return new BigInteger(right);
			}
			if (right == 0u)
			{
				return new BigInteger(left);
			}
			return BigIntegerMath.Add(left, right);
		}

		/// <summary>
		/// The result must be non-negative. For example, 5 - 7 throws ArithmeticException. Because
		/// the right-hand side is tested first, x - 0 returns a copy even when x is zero.
		/// </summary>
		public static BigInteger operator -(BigInteger left, BigInteger right)
		{
			if (right == 0u)
			{
				return new BigInteger(left);
			}
			if (left == 0u)
			{
				throw new ArithmeticException();
			}
			switch (BigIntegerMath.Compare(left, right))
			{
			case Sign.Zero:
				return 0u;
			case Sign.Positive:
				return BigIntegerMath.Subtract(left, right);
			case Sign.Negative:
				throw new ArithmeticException();
			default:
				throw new Exception();
			}
		}

		/// <summary>
		/// A negative divisor gives a negated remainder. For example, 10 % -3 returns -(10 mod 3) =
		/// -1.
		/// </summary>
		public static int operator %(BigInteger value, int divisor)
		{
			if (divisor > 0)
			{
				return (int)BigIntegerMath.ModWord(value, (uint)divisor);
			}
			return -(int)BigIntegerMath.ModWord(value, (uint)(-divisor));
		}

		public static uint operator %(BigInteger value, uint divisor)
		{
			return BigIntegerMath.ModWord(value, divisor);
		}

		public static BigInteger operator %(BigInteger value, BigInteger divisor)
		{
			return BigIntegerMath.DivMod(value, divisor)[1];
		}

		/// <summary>
		/// Only positive word divisors are accepted.
		/// </summary>
		public static BigInteger operator /(BigInteger value, int divisor)
		{
			if (divisor > 0)
			{
				return BigIntegerMath.DivideByWord(value, (uint)divisor);
			}
			throw new ArithmeticException();
		}

		public static BigInteger operator /(BigInteger value, BigInteger divisor)
		{
			return BigIntegerMath.DivMod(value, divisor)[0];
		}

		public static BigInteger operator *(BigInteger left, BigInteger right)
		{
			if (left == 0u || right == 0u)
			{
				return 0u;
			}
			if (left.words.Length < left.wordCount)
			{
				throw new IndexOutOfRangeException(Text2.FeatureFlags.GetString(9496));
			}
			if (right.words.Length < right.wordCount)
			{
				throw new IndexOutOfRangeException(Text2.FeatureFlags.GetString(9532));
			}
			// Room for left.wordCount + right.wordCount words always holds the full product. For
			// example, a 2-word value times a 3-word value fits in 5 words.
			BigInteger product = new BigInteger(Sign.Positive, left.wordCount + right.wordCount);
			BigIntegerMath.MultiplyWords(left.words, 0u, left.wordCount, right.words, 0u, right.wordCount, product.words, 0u);
			product.Normalize();
			return product;
		}

		/// <summary>
		/// Zero and one are handled without calling BigIntegerMath.
		/// </summary>
		public static BigInteger operator *(BigInteger value, int factor)
		{
			if (factor < 0)
			{
				throw new ArithmeticException();
			}
			if (factor == 0)
			{
				return 0u;
			}
			if (factor == 1)
			{
				return new BigInteger(value);
			}
			return BigIntegerMath.MultiplyByWord(value, (uint)factor);
		}

		public static BigInteger operator <<(BigInteger value, int shift)
		{
			return BigIntegerMath.ShiftLeft(value, shift);
		}

		public static BigInteger operator >>(BigInteger value, int shift)
		{
			return BigIntegerMath.ShiftRight(value, shift);
		}

		/// <summary>
		/// The top word is scanned from bit 31 downward, and 32 bits are added for each lower word.
		/// For example, two words with a top word of 1 give 1 + 32 = 33.
		/// </summary>
		public int BitLength()
		{
			Normalize();
			uint topWord = words[wordCount - 1];
			uint mask = 2147483648u;
			uint bits;
			for (bits = 32u; bits > 0 && (topWord & mask) == 0; bits--, mask >>= 1)
			{
			}
			bits += wordCount - 1 << 5;
			return (int)bits;
		}

		/// <summary>
		/// The bit index is split into a word (bitIndex / 32) and a bit within it. For example, 37
		/// is bit 5 of word 1. The bit is set when OR-ing the mask leaves the word unchanged.
		/// </summary>
		public bool TestBit(int bitIndex)
		{
			if (bitIndex < 0)
			{
				throw new IndexOutOfRangeException(Text2.FeatureFlags.GetString(9568));
			}
			uint wordIndex = (uint)(bitIndex >> 5);
			byte bitOffset = (byte)(bitIndex & 0x1F);
			uint mask = 1u << (int)bitOffset;
			return (words[wordIndex] | mask) == words[wordIndex];
		}

		public byte[] ToByteArray()
		{
			return ToBigEndianBytes();
		}

		/// <summary>
		/// Zero encodes as a single zero byte. Otherwise the byte count is the bit length rounded
		/// up to whole bytes, and the top word writes only its leftover bytes. For example, 33 bits
		/// give 5 bytes, so the top word writes 1 byte and the next word writes 4. No sign byte is
		/// added.
		/// </summary>
		public byte[] ToBigEndianBytes()
		{
			if (this == 0u)
			{
				return new byte[1];
			}
			int bitLength = BitLength();
			int byteCount = bitLength >> 3;
			if ((bitLength & 7) != 0)
			{
				byteCount++;
			}
			byte[] result = new byte[byteCount];
			int bytesInWord = byteCount & 3;
			if (bytesInWord == 0)
			{
				bytesInWord = 4;
			}
			int position = 0;
			for (int wordIndex = (int)wordCount - 1; wordIndex >= 0; wordIndex--)
			{
				uint word = words[wordIndex];
				for (int byteIndex = bytesInWord - 1; byteIndex >= 0; byteIndex--)
				{
					result[position + byteIndex] = (byte)(word & 0xFF);
					word >>= 8;
				}
				position += bytesInWord;
				bytesInWord = 4;
			}
			return result;
		}

		/// <summary>
		/// Calls Normalize on left, modifying it, whenever wordCount is not 1 before comparing.
		/// </summary>
		public static bool operator ==(BigInteger left, uint right)
		{
			if (left.wordCount != 1)
			{
				left.Normalize();
			}
			if (left.wordCount == 1)
			{
				return left.words[0] == right;
			}
			return false;
		}

		public static bool operator !=(BigInteger left, uint right)
		{
			if (left.wordCount != 1)
			{
				left.Normalize();
			}
			if (left.wordCount == 1)
			{
				return !(left.words[0] == right);
			}
			return true;
		}

		/// <summary>
		/// Returns true for the same reference or two nulls. Returns false when exactly one side is
		/// null. Otherwise the result depends on BigIntegerMath.Compare reporting Sign.Zero.
		/// </summary>
		public static bool operator ==(BigInteger left, BigInteger right)
		{
			if ((object)left == right)
			{
				return true;
			}
			if ((BigInteger)null == left || (BigInteger)null == right)
			{
				return false;
			}
			if (BigIntegerMath.Compare(left, right) != 0)
			{
				return false;
			}
			return true;
		}

		public static bool operator !=(BigInteger left, BigInteger right)
		{
			if ((object)left == right)
			{
				return false;
			}
			if ((BigInteger)null == left || (BigInteger)null == right)
			{
				return true;
			}
			if (BigIntegerMath.Compare(left, right) == 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The ordering operators read the Sign returned by Compare as an integer: positive means
		/// greater and negative means less.
		/// </summary>
		public static bool operator >(BigInteger left, BigInteger right)
		{
			return (int)BigIntegerMath.Compare(left, right) > 0;
		}

		public static bool operator <(BigInteger left, BigInteger right)
		{
			return (int)BigIntegerMath.Compare(left, right) < 0;
		}

		public static bool operator >=(BigInteger left, BigInteger right)
		{
			return (int)BigIntegerMath.Compare(left, right) >= 0;
		}

		public static bool operator <=(BigInteger left, BigInteger right)
		{
			return (int)BigIntegerMath.Compare(left, right) <= 0;
		}

		public Sign Compare(BigInteger other)
		{
			return BigIntegerMath.Compare(this, other);
		}
	}
}
