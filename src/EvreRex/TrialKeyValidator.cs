/*
 * Runs a 30-day trial check against an encrypted first-use date kept in the current user's
 * registry. IsKeyValid reads the mark. If there is none, it writes today's date and grants 30
 * days. Otherwise it decrypts the date through LicenseCrypto and accepts only days from that date
 * through 30 days later. A mark that cannot be decrypted counts as invalid.
 */
using System;
using Microsoft.Win32;

namespace EvreRex
{
    class TrialKeyValidator
    {
        private string product_name;

        public TrialKeyValidator(string _productName)
        {
            product_name = _productName;
        }


        private void MarkAppAsUsed(string markFormattedText)
        {
            RegistryKey rKey = Registry.CurrentUser.OpenSubKey("Software", true);
            rKey.CreateSubKey("EvreRex");
            RegistryKey rKeyManipulator = rKey.OpenSubKey("EvreRex", true);


            string subKey =
                product_name + "_rSubKey";

            rKey.CreateSubKey(subKey);

            rKeyManipulator.SetValue(subKey, markFormattedText);
           
            rKeyManipulator.Close();

            rKey.Close();
        }

        private string ReadMark()
        {
            RegistryKey rKey = Registry.CurrentUser.OpenSubKey(StringResources.LoadString(-1711137210));
            // A missing key means no mark, so IsKeyValid records today as first use.
            if (rKey == null)
                return null;

            string mark = (string)rKey.GetValue(product_name + "_rSubKey");
            rKey.Close();
            return mark;
        }


        public bool IsKeyValid(out int daysLeft)
        {
            daysLeft = 0;

            string mark_time = ReadMark();
            if (mark_time == null || String.Empty.Equals(mark_time))
            {
                MarkAppAsUsed();
                
                daysLeft = 30;
                return true;
            }

          
            DateTime firstUsedDate = DecodingDate(mark_time);
            // DecodingDate returns MaxValue when decryption fails, so a corrupt mark is rejected
            // with daysLeft 0.
            if (firstUsedDate.Equals(DateTime.MaxValue))
            {                
                return false;
            }

            DateTime d = firstUsedDate.AddDays(30);                                      
            
            TimeSpan re = d - DateTime.Today;
            // Set before the range checks, so it goes negative after expiry; e.g. first use 24
            // days ago gives 6.
            daysLeft = re.Days;

            // A first-use date later than today yields false.
            if (DateTime.Today.CompareTo(firstUsedDate) >= 0)
            {
                // The last day still counts: today equal to d returns true with daysLeft 0.
                return (DateTime.Today.CompareTo(d) <= 0);
            }

            return false;
        }

        private void MarkAppAsUsed()
        {
            // Today has a midnight time, so the later subtraction gives whole days.
            string encoded = EncodingDate(System.DateTime.Today);
            MarkAppAsUsed(encoded);
        }


        internal System.DateTime DecodingDate(string encodingDate)
        {
            // MaxValue is the failure sentinel IsKeyValid checks; any decryption exception leaves
            // it in place.
            System.DateTime result = DateTime.MaxValue;
            try
            {
                result = LicenseCrypto.DecryptDate(encodingDate);
            }
            catch(Exception)            
            {
                
            }

            return result;
        }

        internal string EncodingDate(System.DateTime date)
        {
            return LicenseCrypto.EncryptDate(date);
        }
    }
}
