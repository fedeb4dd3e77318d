/*
 * Static input checks that each return a bool: a strict length limit, ASCII-letter-or-underscore
 * and digit-only patterns, and a non-empty test.
 */
using System.Text.RegularExpressions;

namespace BusMapProject.BUS.BusinessLogic
{
    class ad_Processings
    {
        /// <summary>
        /// True only when input is strictly longer than number, so "abcd" with 4 gives false and
        /// with 3 gives true.
        /// </summary>
        public static bool CheckInputValue(string input, int number)
        {
            if (input.Length > number) return true;

            return false;
        }

        public static bool isAlphabetic(string input)
        {
            if (Regex.IsMatch(input, "^([a-zA-Z_]+)$") == false) return false;

            return true;
        }

        public static bool isNumberic(string input)
        {
            if (Regex.IsMatch(input, "^([0-9]+)$") == false) return false;

            return true;
        }

        public static bool isFull(string input)
        {
            if (input.Length == 0) return false;

            return true;
        }
    }
}
