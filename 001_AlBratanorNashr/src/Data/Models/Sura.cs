using System.ComponentModel.DataAnnotations;

namespace Al_Bratanor_Nashr.Data.Models
{
    /// <summary>
    /// One sura with the page it starts on and its title glyph.
    /// </summary>
    public class Sura
    {
        [Key]
        public int Id { get; set; }
        public required string Name { get; set; }
        public int PageNum { get; set; }
        public required string UnicodeName { get; set; }
        public int AyaCount { get; set; }
        public bool type { get; set; }
    }
}
