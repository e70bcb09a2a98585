// Stand-in for the Windows Data Protection API (DPAPI) behind the protected-configuration provider
// named DataProtectionConfigurationProvider, which .NET on Linux and Mono do not have. Test config
// files select it under that name. It really encrypts: AES under a key derived with PBKDF2 from the
// user and machine names, as DPAPI ties the data to the user.
using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Utils.Stubs
{
    public class DpapiProtectedConfigurationProvider : ProtectedConfigurationProvider
    {
        private static readonly byte[] s_salt = Encoding.UTF8.GetBytes("Utils.DpapiProtectedConfigurationProvider");

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Key = Rfc2898DeriveBytes.Pbkdf2(Environment.UserName + "@" + Environment.MachineName, s_salt,
                100000, HashAlgorithmName.SHA256, 32);
            return aes;
        }

        /// <summary>
        /// Gives &lt;EncryptedData&gt; holding the random IV and the cipher text of node's XML in Base64.
        /// </summary>
        public override XmlNode Encrypt(XmlNode node)
        {
            using (Aes aes = CreateAes())
            {
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(node.OuterXml), aes.IV);
                var document = new XmlDocument();
                document.LoadXml("<EncryptedData><CipherData><CipherValue>" +
                    Convert.ToBase64String([.. aes.IV, .. cipher]) + "</CipherValue></CipherData></EncryptedData>");
                return document.DocumentElement;
            }
        }

        public override XmlNode Decrypt(XmlNode encryptedNode)
        {
            byte[] data = Convert.FromBase64String(encryptedNode.SelectSingleNode("CipherData/CipherValue").InnerText);
            using (Aes aes = CreateAes())
            {
                byte[] plain = aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16));
                var document = new XmlDocument { PreserveWhitespace = true };
                document.LoadXml(Encoding.UTF8.GetString(plain));
                return document.DocumentElement;
            }
        }
    }
}
