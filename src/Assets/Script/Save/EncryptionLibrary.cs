using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Cripta e decripta i testi dei salvataggi (AES-GCM della libreria .NET): la chiave viene dall'hash SHA-256 della
/// parola chiave, il testo criptato è in base 64 (nonce, tag e dati).
/// </summary>
public static class EncryptionLibrary
{
    private const int NONCE = 12;
    private const int TAG = 16;

    /// <summary>
    /// Cripta il testo con la parola chiave.
    /// </summary>
    public static string NewEncrypt(string testo, string chiave)
    {
        byte[] dati = Encoding.UTF8.GetBytes(testo);
        // Layout before base64: 12-byte nonce, 16-byte tag, then ciphertext of the same length as
        // the UTF-8 text. A 5-byte text gives 33 bytes.
        byte[] risultato = new byte[NONCE + TAG + dati.Length];
        // A new random nonce on every call, so the same text encrypts differently each time.
        RandomNumberGenerator.Fill(risultato.AsSpan(0, NONCE));
        using (AesGcm aes = new AesGcm(SHA256.HashData(Encoding.UTF8.GetBytes(chiave)), TAG))
        {
            aes.Encrypt(risultato.AsSpan(0, NONCE), dati, risultato.AsSpan(NONCE + TAG), risultato.AsSpan(NONCE, TAG));
        }
        return Convert.ToBase64String(risultato);
    }

    /// <summary>
    /// Decripta un testo criptato con la stessa parola chiave. Un testo danneggiato (o di un'altra chiave) dà una
    /// stringa vuota, come un salvataggio che non c'è.
    /// </summary>
    public static string NewDecrypt(string testoCriptato, string chiave)
    {
        try
        {
            byte[] dati = Convert.FromBase64String(testoCriptato);
            // Input shorter than 28 bytes gives a negative size, which throws OverflowException
            // and is handled below.
            byte[] risultato = new byte[dati.Length - NONCE - TAG];
            using (AesGcm aes = new AesGcm(SHA256.HashData(Encoding.UTF8.GetBytes(chiave)), TAG))
            {
                aes.Decrypt(dati.AsSpan(0, NONCE), dati.AsSpan(NONCE + TAG), dati.AsSpan(NONCE, TAG), risultato);
            }
            return Encoding.UTF8.GetString(risultato);
        }
        catch (Exception e) when (e is FormatException || e is CryptographicException || e is OverflowException)
        {
            Debug.LogWarning("Salvataggio danneggiato: " + e.Message);
            return "";
        }
    }
}

/// <summary>
/// Le parole chiave dei salvataggi criptati
/// </summary>
public static class Key
{
    public const string presetKey = "Salvataggio_Welreno";
}
