using System;
using System.IO;

namespace RPOC_Data_Manager.Windows
{
    public class ConfigFileExtractor
    {
        public Boolean isDefault { get; set; }
        public string FullPath { get; set; }
        public string DirName { get; set; }
        public string FileName { get; set; }
        public string productName { get; set; }
        public string productVersion { get; set; }

        /// <summary>
        /// Parses names of the form Name_x_Vddmmnn: the third underscore part, minus its first
        /// character, is split into three two-digit groups. A name with an underscore but no such
        /// part keeps its product name and gets no version.
        /// </summary>
        public ConfigFileExtractor(String path)
        {
            this.FullPath = path;
            this.FileName = Path.GetFileNameWithoutExtension(this.FullPath);
            this.DirName = Path.GetDirectoryName(this.FullPath);

            string[] bits = this.FileName.Split('_');
            // A name with no underscore is treated as the default definition file and gets no
            // product name or version.
            if (bits.Length <= 1)
            {
                this.isDefault = true;
                return;
            }

            this.productName = bits[0];
            // Needs at least three parts and seven characters in the third.
            if (bits.Length < 3 || bits[2].Length < 7)
                return;
            this.productVersion = bits[2];
            this.productVersion = (this.productVersion.Substring(1));
            // E.g. "V010230" becomes "01.02.30".
            this.productVersion = this.productVersion.Substring(0, 2) + "." + this.productVersion.Substring(2, 2) + "." + this.productVersion.Substring(4, 2);
        }
    }
}
