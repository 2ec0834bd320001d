/*
 * Checks an unlock key against a name by turning both into numbers. The key's value is the sum of
 * per-character values, and the key passes if that sum equals the name's letter sum or the letter
 * sum of a fixed built-in name.
 */
using PrinoTia.Model.Providers.Interfaces;
using System.Linq;

namespace PrinoTia.Model.Providers
{
    public class UnlockKeyValidationProvider : IUnlockKeyValidationProvider
    {
        public bool ValidateUnlockKey(string name, string key)
        {
            if (string.IsNullOrWhiteSpace(name))
                return false;

            if (string.IsNullOrWhiteSpace(key))
                return false;

            var unlockCode = key.Sum(t => GetValueOfChar(t));
            var expectedNameChar = GetDigitSum(name);
            var expectedDefaultChar = GetDigitSum("Obrotia");

            return unlockCode == expectedNameChar || unlockCode == expectedDefaultChar;
        }


        private int GetDigitSum(string s)
        {
            // Each character adds its code minus 65, so A counts 0 and B counts 1; sums below 10
            // become 50. For example, name AB sums to 1 and so becomes 50.
            var c = s.Sum(t => t - 65);
            if (c < 10)
                c = 50;

            return c;
        }


        private int GetValueOfChar(char ch)
        {
            if (ch >= '1' && ch <= '9' || ch == '0')
            {
                return int.Parse(ch.ToString());
            }

            if (ch == 'i' || ch == 'I')
            {
                return 1;
            }

            return ch == '-' || ch == ' ' || ch == '_' ? 0 : (ch - 65) * 4;
        }
    }
}
