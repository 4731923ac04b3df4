using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace GALDARA.NetworkDrivesManager.IO
{
/// <summary>
/// Encrypts and decrypts profile files with AES. The file holds a random salt, a password check
/// and the encrypted data; key, IV and check are derived from the password and the salt.
/// </summary>
public class cryptography
{
    private const int SaltLength = 16;
    private const int CheckLength = 16;

    public MemoryStream DecryptFile(string path, string password)
    {
        using (FileStream file = File.OpenRead(path))
        {
            byte[] salt = ReadBytes(file, SaltLength);
            byte[] check = ReadBytes(file, CheckLength);
            using (Aes aes = CreateAes(password, salt, out byte[] expectedcheck))
            {
                // A wrong password is refused here, before any data is returned.
                if (!check.SequenceEqual(expectedcheck))
                {
                    throw new CryptographicException("Wrong password for " + path);
                }
                MemoryStream plain = new MemoryStream();
                using (CryptoStream decryptor = new CryptoStream(file, aes.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    decryptor.CopyTo(plain);
                }
                return plain;
            }
        }
    }

    /// <summary>
    /// Writes the rest of source, from its current position, encrypted to path.
    /// </summary>
    public void EncryptFile(Stream source, string path, string password)
    {
        byte[] salt = new byte[SaltLength];
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
        {
            rng.GetBytes(salt);
        }
        using (Aes aes = CreateAes(password, salt, out byte[] check))
        using (FileStream file = File.Create(path))
        {
            file.Write(salt, 0, salt.Length);
            file.Write(check, 0, check.Length);
            using (CryptoStream encryptor = new CryptoStream(file, aes.CreateEncryptor(), CryptoStreamMode.Write))
            {
                source.CopyTo(encryptor);
            }
        }
    }

    private static Aes CreateAes(string password, byte[] salt, out byte[] check)
    {
        using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(password, salt, 10000))
        {
            Aes aes = Aes.Create();
            aes.Key = derive.GetBytes(32);
            aes.IV = derive.GetBytes(16);
            check = derive.GetBytes(CheckLength);
            return aes;
        }
    }

    private static byte[] ReadBytes(Stream stream, int count)
    {
        byte[] buffer = new byte[count];
        if (stream.Read(buffer, 0, count) != count)
        {
            throw new CryptographicException("The file is too short to be encrypted data.");
        }
        return buffer;
    }
}
}
