/*
 * Reads Words.csv into Word entities and replaces the stored words with them. LoadData parses each
 * 15-field row, numbers ayas with a running counter and flags aya and sura boundaries by comparing
 * each word with the one before. Rows that fail to parse are dropped, and a read failure yields an
 * empty list. Seed runs LoadData, a bulk delete and the insert in one transaction.
 */
using Microsoft.EntityFrameworkCore;

namespace Al_Bratanor_Nashr.Data.Seeder
{
    internal class WordSeeder(NasherContext nasherContext)
    {
        private readonly NasherContext _db = nasherContext;
        public static List<Models.Word> LoadData()
        {
            var words = new List<Models.Word>();
            try
            {
                // The relative path is resolved against the process's current working directory.
                using var reader = new StreamReader("Words.csv");
                var csv = reader.ReadToEnd();
                var ayaId = 1;
                var currentAyaId = 1;
                // CRLF and bare LF line breaks both separate rows.
                foreach (var line in csv.Split(["\r\n", "\n"], StringSplitOptions.None))
                {
                    var fields = line.Split(",");
                    // Rows with any other field count are skipped, such as the empty string after
                    // a final line break.
                    if(fields.Length != 15) continue;
                    try
                    {
                        var newAyaId = int.Parse(fields[3]);
                        // Example: verse numbers 1, 1, 2, 1 in column 3 give AyaId 1, 1, 2, 3,
                        // since both counters start at 1.
                        if (newAyaId != currentAyaId)
                        {
                            currentAyaId = newAyaId;
                            ayaId++;
                        }
                        Models.Word word = new()
                        {
                            Id = int.Parse(fields[0]),
                            WordID = int.Parse(fields[0]),
                            PageNum = int.Parse(fields[1]),
                            SuraNum = int.Parse(fields[2]),
                            AyaNum_MD1 = newAyaId,
                            WordNum = int.Parse(fields[4]),
                            LineNum = int.Parse(fields[5]),
                            WordDic = fields[6].Replace("'", "").Trim(),
                            WordNoDic = fields[7].Replace("'", "").Trim(),
                            WordsPairs = fields[8].Replace("'", "").Trim(),
                            ArabicUnicode = int.Parse(fields[9]),
                            AyaId = ayaId,
                            JuzNum = !string.IsNullOrEmpty(fields[10]) ? int.Parse(fields[10]) : 0,
                            HezbNum = !string.IsNullOrEmpty(fields[11]) ? int.Parse(fields[11]) : 0,
                            RobNum = !string.IsNullOrEmpty(fields[12]) ? int.Parse(fields[12]) : 0,
                            ThomnNum = !string.IsNullOrEmpty(fields[13]) ? int.Parse(fields[13]) : 0,
                            ImageNum = !string.IsNullOrEmpty(fields[14]) ? int.Parse(fields[14]) : 0
                        };
                        word.WordOthmani = word.WordDic;
                        // A new verse number starts an aya and ends the one before; verse 1 also
                        // starts a sura.
                        var previous = words.LastOrDefault();
                        word.AyaStart = previous == null || previous.AyaId != word.AyaId;
                        // In the example above, the first and fourth words get SuraStart, the
                        // second word gets AyaEnd, and the third gets both AyaEnd and SuraEnd.
                        word.SuraStart = word.AyaStart && word.AyaNum_MD1 == 1;
                        if (previous != null)
                        {
                            // A word's end flags are written only when the next word arrives, so
                            // the last word needs the step after the loop.
                            previous.AyaEnd = word.AyaStart;
                            previous.SuraEnd = word.SuraStart;
                        }
                        words.Add(word);
                    }
                    catch (Exception)
                    {}
                }
            }
            catch(Exception)
            {}
            if (words.Count > 0)
                words[^1].AyaEnd = words[^1].SuraEnd = true;
            return words;
        }
        /// <summary>
        /// Delete, add and save run in one transaction, and a file that yields no words fails
        /// before the delete, so a failed run keeps the stored words and throws.
        /// </summary>
        public void Seed()
        {
            // The transaction spans ExecuteDelete, which runs against the database at once, and
            // SaveChanges, so Rollback restores the deleted rows.
            using var transaction = _db.Database.BeginTransaction();
            try
            {
                var words = LoadData();
                if (words.Count == 0)
                    throw new InvalidDataException("Words.csv holds no words.");
                _db.Words.ExecuteDelete();
                _db.Words.AddRange(words);
                _db.SaveChanges();
                transaction.Commit();
            }
            catch(Exception)
            {
                transaction.Rollback();
                throw;
            }
        }
    }
}
