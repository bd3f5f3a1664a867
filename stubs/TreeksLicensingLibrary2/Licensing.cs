// Stand-in for the licensing library (TreeksLicensingLibrary2), which cannot be had here.
// It stands for a licence server and always refuses: MyLicense is always null, and every
// activation request returns an error text. Nothing makes it grant a licence.
using System;
using System.Security.Cryptography;
using System.Text;
using TreeksLicensingLibrary2.EasyIntegration.Models;

namespace TreeksLicensingLibrary2.EasyIntegration.Models
{
    /// <summary>The licence type that TLLInterface.MyLicense is declared as.</summary>
    public sealed class License
    {
        public bool IsDemo { get; private set; }
    }
}

namespace TreeksLicensingLibrary2.EasyIntegration
{
    public sealed class TLLInterface
    {
        private const string Refusal = "The licence server refused the request (licensing stand-in).";

        public TLLInterface(byte[] data, string productId, bool online)
        {
        }

        /// <summary>Always null: the stand-in grants no licence.</summary>
        public License MyLicense
        {
            get { return null; }
        }

        public string Register(string key)
        {
            return Refusal;
        }

        public string ActivateTrial(string text)
        {
            return Refusal;
        }

        public string ActivateHWID()
        {
            return Refusal;
        }

        public string ActivateSerial(string serial, string name, string company, string mail)
        {
            return Refusal;
        }
    }
}

namespace TreeksLicensingLibrary2
{
    public sealed class HardwareID
    {
        /// <summary>An id of this machine: a hash of machine name, user name and OS version, in groups.</summary>
        public string get_ActualHardwareID(bool grouped)
        {
            string source = Environment.MachineName + "|" + Environment.UserName + "|" + Environment.OSVersion.VersionString;
            byte[] hash;
            using (SHA1 sha = SHA1.Create())
            {
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(source));
            }
            string hex = BitConverter.ToString(hash, 0, 10).Replace("-", string.Empty);
            if (!grouped)
            {
                return hex;
            }
            StringBuilder id = new StringBuilder();
            for (int i = 0; i < hex.Length; i += 4)
            {
                if (i > 0)
                {
                    id.Append('-');
                }
                id.Append(hex, i, 4);
            }
            return id.ToString();
        }
    }
}
