/// <summary>
/// If you want to define your own Encrypt & Decrypt method, then you can create your own class and implements this interface.
/// </summary>
public interface IEncryption
{
/// <summary>
/// Encrypt the specified plainText using password.
/// </summary>
/// <returns>The encrypt.</returns>
/// <param name="plainText">Plain text.</param>
/// <param name="password">Password.</param>
string Encrypt(string plainText, string password);
/// <summary>
/// Decrypt the specified cipherText using password and return the decrypt info. The TryDecrypt method returns true if the decryption was successful
/// </summary>
/// <returns>The decrypt.</returns>
/// <param name="cipherText">Cipher text.</param>
/// <param name="password">Password.</param>
/// <param name="plainText">Plain text.</param>
bool TryDecrypt(string cipherText, string password, out string plainText);
}
