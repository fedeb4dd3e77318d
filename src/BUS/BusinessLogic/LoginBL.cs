/*
 * Checks a login against the account row returned for its user name, keeping the accepted name in
 * a static field, and offers an MD5 hex-string helper.
 */
using System;
using System.Text;
using BusMapProject.BUS.DataTransferObject;
using BusMapProject.BUS.DataAccess;

using System.Data;
using System.Security.Cryptography;
namespace BusMapProject.BUS.BusinessLogic
{
    public class LoginBL
    {
        /// <summary>
        /// Holds the last user name accepted by CheckAccountBL; a failed check does not change it.
        /// </summary>
        public static string username = "";
        /// <summary>
        /// Returns false for a null table, no rows or a mismatch. The password compares exactly,
        /// case-sensitive, against column 1 of the first row.
        /// </summary>
        public static bool CheckAccountBL(ref string strMessage, LoginDTO login)
        {
            DataTable dtb = UserDA.CheckAccountDA(ref strMessage, login.Username);
            if (dtb != null)
            {
                if (dtb.Rows.Count != 0)
                {
                    if (dtb.Rows[0][1].ToString().Equals(login.Password))
                    {
                        username = login.Username;
                        return true;
                    }
                    else
                        return false;                    
                }
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Hashes the ASCII bytes of input with MD5. The 16-byte digest becomes 32 uppercase hex
        /// characters.
        /// </summary>
        public static string CreateMD5Hash(string input)
        {
            // Use input string to calculate MD5 hash
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hashBytes = md5.ComputeHash(inputBytes);

            // Convert the byte array to hexadecimal string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hashBytes.Length; i++)
            {
                // "X2" writes each byte as two uppercase hex digits with a leading zero, so 10
                // becomes "0A".
                sb.Append(hashBytes[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
