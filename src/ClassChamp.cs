/*
 * Provides two AES string ciphers that return Base64. An instance derives a 256-bit key from a
 * passphrase and draws one random 16-byte IV; encriptaAES puts that IV before its output, and
 * decriptaAES reads it back from the first 16 bytes, so decryption needs the same passphrase but
 * not the same instance. The static pair EncriptaPHP and DecriptaPHP use a fixed 16-byte key in
 * ECB mode with PKCS7 padding and no IV.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BralaRa._3
{
    internal class ClassChamp
    {
        private readonly byte[] Key;
        private readonly byte[] IV;

        public ClassChamp(string passphrase)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                // SHA-256 always gives 32 bytes, so any passphrase, even one letter long, yields
                // an AES-256 key; a null passphrase makes GetBytes throw here.
                Key = sha256.ComputeHash(Encoding.UTF8.GetBytes(passphrase));
            }


            // Generated once per instance, so every encriptaAES call on the same instance uses
            // this same IV.
            IV = new byte[16];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(IV); // Preenche o IV com bytes aleatórios
            }
        }

        public string encriptaAES(string plainText)
        {
            try
            {
                using (Aes aesAlg = Aes.Create())
                {
                    aesAlg.Key = Key;
                    aesAlg.IV = IV;

                    // Cria o criptografador
                    ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                    // Output layout is the 16 IV bytes followed by the ciphertext in the Aes
                    // default CBC mode, which decriptaAES relies on.
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        // Escreve o IV no início do stream
                        msEncrypt.Write(IV, 0, IV.Length);

                        // These streams must be disposed before ToArray below: disposing the
                        // CryptoStream writes the final padded block, and without it the output
                        // would lack its last block.
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(plainText);
                        }

                        // Retorna o IV + dados criptografados em Base64
                        return Convert.ToBase64String(msEncrypt.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Método: " + System.Reflection.MethodBase.GetCurrentMethod() + "\nErro : " + ex.StackTrace + "\nMTexto de Erro : " + ex.Message);
                return null;
            }
        }

        public string decriptaAES(string cipherText)
        {
            try
            {
                // Converte o Base64 para bytes
                byte[] fullCipher = Convert.FromBase64String(cipherText);

                // Extrai o IV do início
                byte[] receivedIV = new byte[16];
                // Input decoding to fewer than 16 bytes makes this copy throw, and invalid Base64
                // throws above; both end in the catch, which returns null.
                Array.Copy(fullCipher, 0, receivedIV, 0, receivedIV.Length);

                using (Aes aesAlg = Aes.Create())
                {
                    aesAlg.Key = Key;
                    aesAlg.IV = receivedIV; // Usa o IV recebido no início da mensagem

                    // Cria o descriptografador
                    ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                    // The stream starts after the IV, so only the bytes from offset 16 on are
                    // decrypted.
                    using (MemoryStream msDecrypt = new MemoryStream(fullCipher, receivedIV.Length, fullCipher.Length - receivedIV.Length))
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {
                        return srDecrypt.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Método: " + System.Reflection.MethodBase.GetCurrentMethod() + "\nErro : " + ex.StackTrace + "\nMTexto de Erro : " + ex.Message);
                return null;
            }
        }



        public static string EncriptaPHP(string text)
        {
            // Chave fixa de 16 caracteres
            string firstKey = "PLACEHOLDER_KEY!";

            // The literal must encode to exactly 16 bytes for AES-128; a multibyte character would
            // change the UTF-8 length and make the method throw before encrypting.
            byte[] key = Encoding.UTF8.GetBytes(firstKey);

            // Verifica se a chave tem o tamanho correto (16 bytes)
            if (key.Length != 16)
            {
                throw new ArgumentException("A chave deve ter 32 bytes de comprimento.");
            }

            byte[] textBytes = Encoding.UTF8.GetBytes(text);

            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;

                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    // PKCS7 always adds 1 to 16 bytes: a 5-byte text becomes 16 bytes (24 Base64
                    // characters), and a 16-byte text becomes 32 bytes (44 characters). Unlike
                    // DecriptaPHP, errors here are not caught.
                    byte[] encrypted = encryptor.TransformFinalBlock(textBytes, 0, textBytes.Length);

                    return Convert.ToBase64String(encrypted);
                }
            }
        }

        public static string DecriptaPHP(string encryptedText)
        {
            try
            {
                // Chave fixa de 16 caracteres
                string firstKey = "PLACEHOLDER_KEY!";

                byte[] key = Encoding.UTF8.GetBytes(firstKey);

                // Verifica se a chave tem o tamanho correto (16 bytes)
                if (key.Length != 16)
                {
                    throw new ArgumentException("A chave deve ter 32 bytes de comprimento.");
                }

                byte[] encryptedBytes = Convert.FromBase64String(encryptedText);

                using (Aes aes = Aes.Create())
                {
                    aes.Key = key;
                    aes.Mode = CipherMode.ECB;
                    aes.Padding = PaddingMode.PKCS7;

                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        // Input whose length is not a multiple of 16, or whose padding does not
                        // check out, throws here, and the method returns null through the catch.
                        byte[] decryptedBytes = decryptor.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);

                        return Encoding.UTF8.GetString(decryptedBytes);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Método: " + System.Reflection.MethodBase.GetCurrentMethod() + "\nErro : " + ex.StackTrace + "\nMTexto de Erro : " + ex.Message);
                return null;
            }
        }
    }
}
