/*
 * Entity for one word as WordSeeder fills it from a CSV row: page, sura, aya, line and word
 * positions, spellings, juz divisions, an image number, and aya and sura boundary flags.
 */
using System.ComponentModel.DataAnnotations;

namespace Al_Bratanor_Nashr.Data.Models
{
    public class Word
    {
        [Key]
        public int Id { get; set; }
        public int WordID { get; set; }
        public int? PageNum { get; set; }
        public int? SuraNum { get; set; }
        public bool SuraStart { get; set; }
        public bool SuraEnd { get; set; }
        public int AyaNum_MD1 { get; set; }
        public bool AyaStart { get; set; }
        public bool AyaEnd { get; set; }
        public int WordNum { get; set; }
        public int LineNum { get; set; }
        public string? WordDic { get; set; }
        public string? WordOthmani { get; set; }
        public string? WordNoDic { get; set; }
        public string? WordsPairs { get; set; }
        public int ArabicUnicode { get; set; }
        /// <summary>
        /// WordSeeder sets this from a running count that rises with each change of AyaNum_MD1, not
        /// from a file column.
        /// </summary>
        public int AyaId { get; set; }
        public int JuzNum { get; set; }
        public int HezbNum { get; set; }
        public int RobNum { get; set; }
        public int ThomnNum { get; set; }
        public int ImageNum { get; set; }
    }
}
