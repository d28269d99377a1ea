using System.Globalization;
using System.Linq;
using System.Text;

namespace BrisaTec.Core.Helper
{
    public static class StringHelper
    {
        /// <summary>
        /// Drops the accents, so "Héros" reads "Heros" when lists are filtered.
        /// </summary>
        public static string RemoveDiacritics(this string text)
        {
            var letters = text.Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark);
            return new string(letters.ToArray()).Normalize(NormalizationForm.FormC);
        }
    }
}
