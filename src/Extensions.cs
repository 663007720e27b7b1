/*
 * Adds Reverse to strings, returning their UTF-16 characters in backward order.
 */
using System.Linq;

namespace Arawn.Extensions
{
    public static class StringExtensions
    {
        public static string Reverse(this string str) => new string(str.ToCharArray().Reverse().ToArray());
    }
}
