/*
 * Entity for one page: a key, its juz, hezb, rob, thomn and sura numbers, string forms of the juz
 * and sura, and the page text beside a search text.
 */
using System.ComponentModel.DataAnnotations;

namespace Al_Bratanor_Nashr.Data.Models
{
    public class QuranPage
    {
        [Key]
        public int Id { get; set; }
        public int JuzNumber { get; set; }
        public required string JuzUnicode { get; set; }
        public int HezbNumber { get; set; }
        public int RobNumber { get; set; }
        public int ThomnNumber { get; set; }
        public int SuraId { get; set; }
        public required string SuraUnicode { get; set; }
        public required string Text { get; set; }
        public required string SearchText { get; set; }
    }
}
