using System.IO;
using System.Text;

namespace BelriVel.Properties
{
    /// <summary>
    /// Prostředky vložené do sestavení ze složky Resources.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Soubor sdílených parametrů ve formátu Revitu: řádky *META/META, *GROUP/GROUP a
        /// *PARAM/PARAM, sloupce oddělené tabulátorem.
        /// </summary>
        internal static string parameters => Encoding.UTF8.GetString(Nacti("parameters"));

        // Šablony rodin pro jednotlivé verze Revitu. Soubor .rfa tu vytvořit nejde, proto všem
        // slouží jeden prázdný zástupný soubor.
        internal static byte[] familyGen2017 => Nacti("familyGen");
        internal static byte[] familyGen2018 => Nacti("familyGen");
        internal static byte[] familyGen2019 => Nacti("familyGen");
        internal static byte[] familyGen2020 => Nacti("familyGen");
        internal static byte[] familyGen2021 => Nacti("familyGen");
        internal static byte[] familyGen2022 => Nacti("familyGen");
        internal static byte[] familyGen2023 => Nacti("familyGen");
        internal static byte[] familyGen2024 => Nacti("familyGen");
        internal static byte[] familyGen2025 => Nacti("familyGen");
        internal static byte[] familyGen2026 => Nacti("familyGen");
        internal static byte[] familyGen2027 => Nacti("familyGen");

        static byte[] Nacti(string jmeno)
        {
            using (Stream zdroj = typeof(Resources).Assembly.GetManifestResourceStream("BelriVel.Resources." + jmeno))
            using (MemoryStream pamet = new MemoryStream())
            {
                zdroj.CopyTo(pamet);
                return pamet.ToArray();
            }
        }
    }
}
