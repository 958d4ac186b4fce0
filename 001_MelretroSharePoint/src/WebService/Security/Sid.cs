using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Melretro.SharePoint.WebService.Security
{
    /// <summary>
    /// A Windows security identifier in its binary form (as read from an objectSid attribute), with
    /// the account lookup of advapi32's LookupAccountSid.
    /// </summary>
    public class Sid
    {
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        private byte[] m_BinarySid;

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool LookupAccountSid(string lpSystemName, byte[] Sid,
            StringBuilder lpName, ref uint cchName,
            StringBuilder lpReferencedDomainName, ref uint cchReferencedDomainName,
            out SID_NAME_USE peUse);

        /// <summary>
        /// Wraps a binary SID. The bytes are not checked here; see IsValid.
        /// </summary>
        /// <param name="binarySid">The SID in binary form</param>
        public Sid(byte[] binarySid)
        {
            m_BinarySid = binarySid;
        }

        /// <summary>
        /// True when the bytes form a SID: revision 1, at most 15 sub-authorities, and a length of
        /// 8 bytes plus 4 for each sub-authority.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return m_BinarySid != null
                    && m_BinarySid.Length >= 8
                    && m_BinarySid[0] == 1
                    && m_BinarySid[1] <= 15
                    && m_BinarySid.Length == 8 + 4 * m_BinarySid[1];
            }
        }

        /// <summary>
        /// Looks up the account name and domain of the SID on the given system (empty for the local
        /// system, which asks its trusted domains too).
        /// </summary>
        /// <param name="systemName">Name of the system to ask, or empty for the local one</param>
        /// <param name="accountName">Out param: the account's name</param>
        /// <param name="domainName">Out param: the account's domain</param>
        /// <param name="use">Out param: what kind of account the SID names</param>
        /// <returns>True when the account was found. False for an invalid SID, an unknown account, or
        /// a system without advapi32 (as under Mono on Linux).</returns>
        public bool LookupAccount(string systemName, out string accountName, out string domainName, out SID_NAME_USE use)
        {
            accountName = string.Empty;
            domainName = string.Empty;
            use = SID_NAME_USE.SidTypeUnknown;

            if (!IsValid)
            {
                return false;
            }

            try
            {
                uint cchName = 256;
                uint cchDomain = 256;

                // A second pass is made with the sizes the first one asked for.
                for (int nPass = 0; nPass < 2; nPass++)
                {
                    StringBuilder name = new StringBuilder((int)cchName);
                    StringBuilder domain = new StringBuilder((int)cchDomain);

                    if (LookupAccountSid(string.IsNullOrEmpty(systemName) ? null : systemName, m_BinarySid,
                        name, ref cchName, domain, ref cchDomain, out use))
                    {
                        accountName = name.ToString();
                        domainName = domain.ToString();
                        return true;
                    }

                    if (Marshal.GetLastWin32Error() != ERROR_INSUFFICIENT_BUFFER)
                    {
                        break;
                    }
                }
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }

            use = SID_NAME_USE.SidTypeUnknown;
            return false;
        }

        /// <summary>
        /// The SID in its string form, S-1-5-21-... .
        /// </summary>
        /// <returns>The string form of the SID</returns>
        /// <exception cref="InvalidOperationException">The SID is not valid (see IsValid).</exception>
        public override string ToString()
        {
            if (!IsValid)
            {
                throw new InvalidOperationException("The SID is not valid.");
            }

            // The identifier authority is 6 bytes, big-endian; large values are written in hex.
            ulong nAuthority = 0;
            for (int i = 2; i < 8; i++)
            {
                nAuthority = (nAuthority << 8) | m_BinarySid[i];
            }

            StringBuilder sb = new StringBuilder("S-1-");
            sb.Append(nAuthority < 0x100000000 ? nAuthority.ToString() : string.Format("0x{0:X12}", nAuthority));

            // Each sub-authority is a little-endian 32-bit value.
            for (int i = 0; i < m_BinarySid[1]; i++)
            {
                int nOffset = 8 + 4 * i;
                uint nSubAuthority = (uint)(m_BinarySid[nOffset] | m_BinarySid[nOffset + 1] << 8 | m_BinarySid[nOffset + 2] << 16 | m_BinarySid[nOffset + 3] << 24);
                sb.Append('-').Append(nSubAuthority);
            }

            return sb.ToString();
        }
    }
}
