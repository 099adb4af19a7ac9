/*
 * Entity for one aya: a key, its juz, hezb, rob, thomn, page and sura positions, the sura name and
 * number, and three text forms.
 */
using System.ComponentModel.DataAnnotations;

namespace Al_Bratanor_Nashr.Data.Models
{
    public class Aya
    {
        [Key]
        public int Id { get; set; }
        public int JuzNumber { get; set; }
        public int HezbNumber { get; set; }
        public int RobNumber { get; set; }
        public int ThomnNumber { get; set; }
        public int PageNumber { get; set; }
        public int SuraId { get; set; }
        /// <summary>
        /// Required members must be set in every object initializer that creates an Aya.
        /// </summary>
        public required string SuraName { get; set; }
        public int AyaNumber { get; set; }
        public required string Text { get; set; }
        public required string OthmaniText { get; set; }
        public required string SearchText { get; set; }
    }
}
