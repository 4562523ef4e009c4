using System;
using System.Security.Cryptography;
using System.Text;

/////////////////////////////////////////////////////////////////////////
// XTea : Tea 알고리즘.
//
// - Tea : http://en.wikipedia.org/wiki/Tiny_Encryption_Algorithm
// - XTea : http://en.wikipedia.org/wiki/XTEA
/////////////////////////////////////////////////////////////////////////

namespace MiniGame
{

/// <summary>
/// XTEA block cipher: 64-bit blocks, 128-bit key held as four uints, 32 rounds, big-endian packing.
/// </summary>
public sealed class XTea
{
	private uint[] k;

	/** 
	 * 기본 생성자
	 * (임의의 키가 할당됨)
	 */
	public XTea() {
		// Fills the key from a cryptographic random generator.
		SetKey();
	}

    /** 
	 * 생성자
	 * 키가 32bit 4개로 저장된다.
     * 지정한 키가 32bit(4byte)*4 값을 넘을 경우 초과되는 값은 버림.
     * 지정한 키가 32bit(4byte)*4 값보다 작을 경우 모자란 값은 0으로 채움.
	 *
	 * @param key 키가 될 수 있는 값.
	 */ 
	public XTea(uint[] key) {
		SetKey(key);
	}

	/** 
	 * 생성자
	 * 키가 32bit 4개로 저장된다.
	 * 문자열이 16글자 이상일 경우 초과되는 값은 버림.
	 * 16글자보다 작을 경우 모자란 값은 0으로 채움.
	 *
	 * @param key 키가 될 수 있는 문자열.
	 */  
	public XTea(string key) {
		SetKey(key);
	}

	/** 
	 * 생성자
	 * 키가 32bit 4개로 저장된다.
	 *
	 * @param key1 key4 32bit 키가 될 수 있는 값.
	 */  
	public XTea(uint key1, uint key2, uint key3, uint key4) {
		SetKey(key1, key2, key3, key4);
	}

	/** 
	 * 암/복호화 키를 변수값으로 반환
	 *
	 * @return 32비트 unsigned 값 배열.
	 */ 
	public uint[] Key {
		get{
			// Returns the internal array itself, so changing its elements changes the key in use.
			return k;
		}
	}

	/** 
	 * 암/복호화 키를 바이트값 배열로 반환
	 *
	 * @return 16바이트 배열.
	 */ 
	public byte[] KeyInArray {
		get {
			byte[] key = new byte[16];
			ToBytes(k[0], key, 0);
			ToBytes(k[1], key, 4);
			ToBytes(k[2], key, 8);
			ToBytes(k[3], key, 12);
			return key;
		}
	}

	/** 
	 * 임의의 암/복호화 키를 할당
	 */
	public void SetKey() {
		byte[] bytes = new byte[16];
		using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) {
			rng.GetBytes(bytes);
		}
		// 16 random bytes become four big-endian uints.
		SetKey(bytes);
	}

	/** 
	 * 암/복호화 키를 설정
	 *
	 * @param key1 key4 32비트 unsigned 값.
	 */ 
	public void SetKey(uint key1, uint key2, uint key3, uint key4) {
		k = new uint[4];
		k[0] = key1;
		k[1] = key2;
		k[2] = key3;
		k[3] = key4;
	}

	/** 
	 * 암/복호화 키를 설정
	 * Tea 키는 32비트 4개로 구성된다. 전달된 키 값이 32비트 4개로 구성되지
	 * 않았다면 부족한 부분은 0으로 채워서 4개의 32비트 키가 되도록 한다.
	 * 너무 많을 경우 초과되는 값은 버린다.
	 *
	 * @param key 32비트 unsigned 값 배열. 길이가 4로 고정된다.
	 */ 
	public void SetKey(uint[] key) {
		// Throws if key is null; shorter keys are padded with zeros and extra elements are
		// ignored.
		int SIZE_KEY = key.Length;
		int SIZE_TEA_KEY = 4;
		k = new uint[SIZE_TEA_KEY];
		for (int i = 0; i < SIZE_TEA_KEY; ++i) {
			if (i < SIZE_KEY) {
				k[i] = key[i];
			}
			else {
				k[i] = 0;
			}
		}
	}

	/** 
	 * 암/복호화 키를 설정
	 * Tea 키는 32비트 4개로 구성된다. 전달된 키 값이 32비트 4개로 구성되지
	 * 않았다면 부족한 부분은 0으로 채워서 4개의 32비트 키가 되도록 한다.
	 * 너무 많을 경우 초과되는 값은 버린다.
	 *
	 * @param key 바이트 배열.
	 */ 
	public void SetKey(byte[] key) {
		int SIZE_KEY = key.Length;
		int SIZE_TEA_KEY = 16;
		byte[] key16 = null;
		if (SIZE_KEY >= SIZE_TEA_KEY) {
			// A longer array is used as is; only its first 16 bytes are read below.
			key16 = key; // bytes가 더 길면 길이를 조절하지 않음
		}
		else {
			key16 = new byte[SIZE_TEA_KEY];
			for (int i = 0; i < SIZE_TEA_KEY; ++i) {
				if (i < SIZE_KEY) {
					key16[i] = key[i];
				}
				else {
					key16[i] = 0;
				}
			}
		}

		k = new uint[4];
		for (int i = 0, j = 0; i < 4; ++i, j += 4) {
			k[i] = ToUInt32(key16, j);
		}
	}

	/** 
	 * 암/복호화 키를 설정
	 * 문자열이 16글자 이상일 경우 초과되는 값은 버림.
	 * 16글자보다 작을 경우 모자란 값은 0으로 채움.
	 *
	 * @param key 문자열.
	 */ 
	public void SetKey(string key) {
		// The limit is 16 UTF-8 bytes, not 16 characters: multi-byte characters use up the length
		// sooner.
		byte[] bytes = Encoding.UTF8.GetBytes(key);
		SetKey(bytes);
	}


	/** 
	 * 암호화 처리자
	 *
	 * @param buffer 버퍼 8바이트가 하나의 블럭이므로, 8바이트의 배수의 크기를 가져야 한다.
	 * @return 변환 성공 여부
	 */ 
	private bool _Encrypt(byte[] buffer, int offset, int length) {
		// Rejects lengths that are not a multiple of 8, leaving the buffer unchanged.
		if (length != length / 8 * 8) return false;

		const uint DELTA = 0x9e3779b9; // ((sqrt(5)-1)/2 * 2^32 = 0x9e3779b9)
		for (int j = 0; j < length; j += 8) {
			uint sum = 0;
			uint y = ToUInt32(buffer, offset + j);
			uint z = ToUInt32(buffer, offset + j + 4);
			for (int i = 0; i < 32; i++) {
				// Even half-rounds choose the key word with sum's low 2 bits, odd ones with bits
				// 11 and 12.
				y += (((z << 4) ^ (z >> 5)) + z) ^ (sum + k[sum & 3]);
				sum += DELTA;
				z += (((y << 4) ^ (y >> 5)) + y) ^ (sum + k[(sum >> 11) & 3]);
			}
			ToBytes(y, buffer, offset + j);
			ToBytes(z, buffer, offset + j + 4);
		}
		return true;
	}


	/** 
	 * 암호화 처리
	 *
	 * @param clear 원본 바이트 버퍼.
	 * @param offset 오프셋 위치.
	 * @param length 입력 버퍼의 바이트 단위 길이.
	 * @return 암호화된 바이트 버퍼.
	 */ 
	public byte[] EncryptBinary(byte[] clear, int offset, int length) {
		// Reserves 4 bytes for the length and always adds padding: length 5 gives 8 + 4 = 12;
		// length 8 gives 16 + 4 = 20, a full block of zeros.
		int encLen = (((length + 8) / 8) * 8 + 4); // 4bytes 원본 길이, 나머지 암호화 값.
		byte[] encryptedBin = new byte[encLen];
		ToBytes((uint)length, encryptedBin, 0); // 첫 부분에 원본 길이 값을 4byte uint로 한다.
		Buffer.BlockCopy(
			clear, offset
			, encryptedBin, 4
			, length);

		// Only the part after the 4-byte length header is encrypted; the header stays in plain
		// form.
		if (_Encrypt(encryptedBin, 4, encLen - 4)) {
			return encryptedBin;
		}
		return null;
	}

	/** 
	 * 암호화 처리
	 *
	 * @param clear 원본 배열.
	 * @return 암호화된 바이트 버퍼.
	 */ 
	public byte[] EncryptBinary(byte[] clear) {
		return EncryptBinary(clear, 0, clear.Length);
	}

	/** 
	 * 바이너리 파일을 암호화한 후 base64 인코딩 처리
	 *
	 * @param clear 원본 바이너리.
	 * @return 암호화된 base64 문자열.
	 */ 
	public string EncryptBinaryWithBase64(byte[] clear) {
		return Convert.ToBase64String(EncryptBinary(clear));
	}

	/** 
	 * 문자열을 암호화
	 *
	 * @param clear 평문.
	 * @return 암호화된 바이트 버퍼.
	 */ 
	public byte[] EncryptString(string clear) {
		byte[] bTemp = Encoding.UTF8.GetBytes(clear);
		// Always adds 1 to 8 zero bytes: 3 bytes becomes 8, 8 bytes becomes 16.
		int encLen = (((bTemp.Length + 8) / 8) * 8); // 8bytes 단위.
		byte[] encryptedBin = new byte[encLen];
		Buffer.BlockCopy(bTemp, 0, encryptedBin, 0, bTemp.Length);
		if (_Encrypt(encryptedBin, 0, encLen)) {
			return encryptedBin;
		}
		return null;
	}

	/** 
	 * 문자열을 암호화한 후 base64 인코딩 처리
	 *
	 * @param clear 스트링.
	 * @return 암호화된 base64 문자열.
	 */ 
	public string EncryptStringWithBase64(string clear) {
		return Convert.ToBase64String(EncryptString(clear));
	}


	/** 
	 * 암호 평문화
	 *
	 * @param buffer 버퍼 8바이트가 하나의 블럭이므로, 8바이트의 배수의 크기를 가져야 한다.
	 * @return 변환 성공 여부
	 */ 
	private bool _Decrypt(byte[] buffer, int offset, int length) {
		if (length != length / 8 * 8) return false;

		const uint DELTA = 0x9e3779b9; // (sqrt(5)-1)/2 * 2^32 = 0x9e3779b9
		for (int j = 0; j < length; j += 8) {
			// 32 × DELTA modulo 2^32, the value sum reaches after the 32 encryption rounds, so the
			// rounds run backward.
			uint sum = 0xc6ef3720; // DELTA * 32
			uint y = ToUInt32(buffer, offset + j);
			uint z = ToUInt32(buffer, offset + j + 4);
			for (int i = 0; i < 32; i++) {
				// Each step undoes the matching encryption step in reverse order, so the order
				// must mirror _Encrypt.
				z -= (((y << 4) ^ (y >> 5)) + y) ^ (sum + k[(sum >> 11) & 3]);
				sum -= DELTA;
				y -= (((z << 4) ^ (z >> 5)) + z) ^ (sum + k[sum & 3]);
			}
			ToBytes(y, buffer, offset + j);
			ToBytes(z, buffer, offset + j + 4);
		}
		return true;
	}


	/** 
	 * 바이너리 버퍼 평문화 처리
	 *
	 * @param buffer 암호화된 바이트 버퍼
	 * @param length 버퍼의 바이트 단위 길이.
	 * @return 성공하면 평문화된 바이트 버퍼 반환. 실패하면 null.
	 */
	public byte[] DecryptBinary(byte[] buffer, int offset, int length) {
		// 12 bytes is the smallest valid input: a 4-byte header plus one 8-byte block.
		if (length < 12) return null;

		// The stored length is not checked against the buffer; a value bigger than the decrypted
		// data makes the copy throw.
		int encLen = (int)ToUInt32(buffer, offset); // 4bytes 실제 원본 길이.
		// Decrypts in place, so the caller's buffer holds the plaintext afterwards.
		if (_Decrypt(buffer, offset + 4, length - 4)) {
			byte[] result = new byte[encLen];
			Buffer.BlockCopy(buffer, offset + 4, result, 0, encLen);
			return result;
		}
		return null;
	}

	/** 
	 * 바이너리 버퍼 평문화 처리
	 *
	 * @param buffer 암호화된 바이트 버퍼
	 * @return 성공하면 평문화된 바이트 버퍼 반환. 실패하면 null.
	 */
	public byte[] DecryptBinary(byte[] buffer) {
		return DecryptBinary(buffer, 0, buffer.Length);
	}

	/** 
	 * 암호화된 바이너리 파일을 base64 디코딩 후 평문화 처리
	 *
	 * @param base64 암호화된 바이너리파일을 base64 인코딩해서 가지고 있는 String.
	 * @return 성공하면 평문화된 바이트 버퍼 반환. 실패하면 null.
	 */
	public byte[] DecryptBinaryWithBase64(string base64) {
		return DecryptBinary(Convert.FromBase64String(base64));
	}

	/** 
	 * 암호화된 문자열을 평문화 처리
	 *
	 * @param cipher 암호화된 바이트 버퍼
	 * @return 성공하면 평문화된 문자열 반환. 실패하면 null.
	 */
	public string DecryptString(byte[] buffer, int offset, int length) {
		// Trailing zero bytes are treated as padding and removed, so a string that ends in '\0'
		// loses those characters.
		if (_Decrypt(buffer, offset, length)) {
			// \0이 있는 지점을 찾는다.
			for (int i = offset + length - 1; i >= offset; i--) {
				// If every byte is zero, the loop ends and null is returned, not an empty string.
				if (buffer[i] != 0x00) {
					return Encoding.UTF8.GetString(buffer, offset, i - offset + 1);
				}
			}
		}
		return null;
	}

	/** 
	 * 암호화된 문자열을 평문화 처리
	 *
	 * @param cipher 암호화된 바이트 버퍼
	 * @return 성공하면 평문화된 문자열 반환. 실패하면 null.
	 */
	public string DecryptString(byte[] buffer) {
		return DecryptString(buffer, 0, buffer.Length);
	}

	/** 
	 * 바이너리 파일을 base64 디코딩 후 평문화 처리
	 *
	 * @param base64 암호화된 바이너리파일을 base64 인코딩해서 가지고 있는 String.
	 * @return 성공하면 평문화된 문자열 반환. 실패하면 null.
	 */
	public string DecryptStringWithBase64(string base64) {
		return DecryptString(Convert.FromBase64String(base64));
	}


	/**
	 * 바이트 블럭를 읽어서 1개의 비트단위 부호없는 정수로 바꿔서 반환한다.
	 *
	 * @param bytes	바이트 블럭 배열
	 * @param offset	바이트 블럭 배열의 읽기 시작 위치
	 */
	private uint ToUInt32(byte[] bytes, int offset) {
		uint result = 0;
		// Big-endian: byte 0 becomes the top 8 bits, e.g. 01 02 03 04 gives 0x01020304.
		result += ((uint)bytes[offset++]) << 24;
		result += ((uint)bytes[offset++]) << 16;
		result += ((uint)bytes[offset++]) << 8;
		result += bytes[offset++];
		return result;
	}

	/**
	 * 32비트 정수로 1개의 바이트 블럭으로 바꿔서 bytes[]의 offset 위치에 4바이트를 쓴다.
	 *
	 * @param n	바이트 블럭 배열을 바꿀 32비트 정수.
	 * @param bytes	바이트 블럭 배열
	 * @param offset	바이트 블럭 배열의 바꾼 값을 셋팅 시작 위치
	 */
	private void ToBytes(uint n, byte[] bytes, int offset) {
		bytes[offset++] = (byte)(n >> 24 & 0xff);
		bytes[offset++] = (byte)(n >> 16 & 0xff);
		bytes[offset++] = (byte)(n >> 8 & 0xff);
		bytes[offset] = (byte)(n & 0xff);
	}

	/**
	* Transforms 4 bytes long sring to 32 bit unsigned integer <br>
	* accoding to ANSI 1 byte N-bit ASCII collation <code>byte size = (N + 1)</code>
	* @param s
	* @return 32 bit unsigned integer
	*/
	private uint ToUInt32(string s) {
		// Only the low 8 bits of each char are expected; a char above 0xFF carries into higher
		// bytes.
		uint result = (uint)s[0] << 24; // <<을 쓴 이유는 s[0]~[3] char(ANSI)기 때문에 *256^n 또는 *2^(8*n)의 의미가 있기 때문이다.
		result += (uint)s[1] << 16;
		result += (uint)s[2] << 8;
		result += s[3];
		return result;
	}

	/**
	* Transforms 32 bit unsigned integer to 4 byte long sring <br>
	* accoding to ANSI 1 byte N-bit ASCII collation <code>byte size = (N + 1)</code>
	* @param n 32 bit unsigned integer
	* @return 4 bytes long string
	*/
	private string ToString(uint n) {
		StringBuilder sb = new StringBuilder();
		sb.Append((char)(n >> 24 & 0xff));
		sb.Append((char)(n >> 16 & 0xff));
		sb.Append((char)(n >> 8 & 0xff));
		sb.Append((char)(n & 0xff));
		return sb.ToString();
	}	
}

}
