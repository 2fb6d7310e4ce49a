/*
 * Turns Chinese characters and Vietnamese letters into plain ASCII, for names used as CSS classes:
 * a Chinese character gives the initial of its pinyin (found by its GB2312 code), a Vietnamese letter
 * loses its marks.
 */
using System.Globalization;
using System.Text;

namespace NorteNor.Modules.PhotoAlbums
{
    public static class Pinyin
    {
        // First GB2312 code (as an int) of each initial, a to z, in the level-1 characters; i, u and v have none.
        private static readonly int[] Starts = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52218, 52218, 52698, 52980, 53689, 54481, 55290 };
        private const string Initials = "abcdefghhjklmnopqrstttwxyz";

        public static string convertCh(string text)
        {
            Encoding gb2312 = Encoding.GetEncoding("gb2312");
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                if (c < 0x4e00 || c > 0x9fa5) { sb.Append(c); continue; }
                byte[] code = gb2312.GetBytes(c.ToString());
                int value = code.Length == 2 ? code[0] * 256 + code[1] : 0;
                for (int i = Initials.Length - 1; i >= 0; i--)
                {
                    if (value >= Starts[i] && value < Starts[Starts.Length - 1])
                    {
                        sb.Append(Initials[i]);
                        break;
                    }
                }
            }
            return sb.ToString();
        }

        public static string convertVn(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text.Replace('đ', 'd').Replace('Đ', 'D').Normalize(NormalizationForm.FormD))
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    sb.Append(c);
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
