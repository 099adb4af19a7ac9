/*
 * Replaces the whole Suras table with a fixed list of 114 Sura records built in code. A
 * NasherContext is handed in once through the constructor and kept in a field. Each call to Seed
 * builds the list, opens a transaction on that context and bulk-deletes the existing rows. It then
 * queues the new entities and saves them, committing only when every step has succeeded. The
 * delete runs before the inserts on purpose: the new rows carry fixed Ids, and clearing the table
 * first keeps those keys from clashing with rows already stored.
 */
using Al_Bratanor_Nashr.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;

namespace Al_Bratanor_Nashr.Data.Seeder
{
    /// <summary>
    /// Internal, so only code in the same assembly can create it. Its only state is the context, so
    /// what Seed writes depends on nothing but the database that context points at and the entities
    /// that context already tracks.
    /// </summary>
    internal class SuraSeeder
    {
        /// <summary>
        /// The seeder never disposes this context. Whoever created the context owns it and decides
        /// when it is released. Any entities Seed adds stay tracked in it after the call returns.
        /// </summary>
        private NasherContext context;
        /// <summary>
        /// There is no null check here. A null context is accepted silently and only fails later,
        /// when Seed first touches context.Database and throws a NullReferenceException before any
        /// transaction exists.
        /// </summary>
        public SuraSeeder(NasherContext nasherContext)
        {
            // The same context instance is reused by every Seed call on this object. Entities
            // saved by one call are therefore still in its tracker when the next call starts.
            context = nasherContext;
        }

        /// <summary>
        /// Runs the whole reset synchronously on the calling thread. Any exception from the delete,
        /// add or save reaches the caller, and the table keeps its old rows.
        /// </summary>
        public void Seed()
        {
            // The Ids run from 1 to 114 in list order and are set explicitly rather than left for
            // the database to generate. PageNum never decreases from one entry to the next, and
            // several entries share a page. For example, Ids 93, 94 and 95 all have PageNum 604,
            // and Ids 112 to 114 all have 612. Each UnicodeName is a one-character string that is
            // stored exactly as written. The type flag is a plain bool whose meaning the code here
            // does not show.
            List<Sura> Suras =[
                new Sura() { Id = 1, Name = "الفاتحة", PageNum = 1, UnicodeName = "[", AyaCount = 7, type = false},
new Sura() { Id = 2, Name = "البقرة", PageNum = 2, UnicodeName = "^", AyaCount = 285, type = true },
new Sura() { Id = 3, Name = "آل عمران", PageNum = 50, UnicodeName = "_", AyaCount = 200, type = true },
new Sura() { Id = 4, Name = "النساء", PageNum = 77, UnicodeName = "`", AyaCount = 175, type = true },
new Sura() { Id = 5, Name = "المائدة", PageNum = 106, UnicodeName = "a", AyaCount = 122, type = true },
new Sura() { Id = 6, Name = "الأنعام", PageNum = 128, UnicodeName = "b", AyaCount = 167, type = false },
new Sura() { Id = 7, Name = "الأعراف", PageNum = 151, UnicodeName = "c", AyaCount = 206, type = false },
new Sura() { Id = 8, Name = "الأنفال", PageNum = 177, UnicodeName = "d", AyaCount = 76, type = true },
new Sura() { Id = 9, Name = "التوبة", PageNum = 187, UnicodeName = "e", AyaCount = 130, type = true },
new Sura() { Id = 10, Name = "يونس", PageNum = 208, UnicodeName = "f", AyaCount = 109 , type = false},
new Sura() { Id = 11, Name = "هود", PageNum = 221, UnicodeName = "g", AyaCount = 122, type = false },
new Sura() { Id = 12, Name = "يوسف", PageNum = 235, UnicodeName = "h", AyaCount = 111, type = false },
new Sura() { Id = 13, Name = "الرعد", PageNum = 249, UnicodeName = "i", AyaCount = 44, type = true },
new Sura() { Id = 14, Name = "إبراهيم", PageNum = 255, UnicodeName = "j", AyaCount = 54, type = false },
new Sura() { Id = 15, Name = "الحجر", PageNum = 262, UnicodeName = "k", AyaCount = 99, type = false },
new Sura() { Id = 16, Name = "النحل", PageNum = 267, UnicodeName = "l", AyaCount = 128, type = false },
new Sura() { Id = 17, Name = "الإسراء", PageNum = 282, UnicodeName = "m", AyaCount = 110, type = false },
new Sura() { Id = 18, Name = "الكهف", PageNum = 293, UnicodeName = "n", AyaCount = 105, type = false },
new Sura() { Id = 19, Name = "مريم", PageNum = 305, UnicodeName = "o", AyaCount = 98, type = false },
new Sura() { Id = 20, Name = "طه", PageNum = 312, UnicodeName = "p", AyaCount = 134, type = false },
new Sura() { Id = 21, Name = "الأنبياء", PageNum = 322, UnicodeName = "q", AyaCount = 111, type = false },
new Sura() { Id = 22, Name = "الحج", PageNum = 332, UnicodeName = "r", AyaCount = 76, type = true },
new Sura() { Id = 23, Name = "المؤمنون", PageNum = 342, UnicodeName = "s", AyaCount = 119, type = false },
new Sura() { Id = 24, Name = "النور", PageNum = 350, UnicodeName = "t", AyaCount = 62 , type = true},
new Sura() { Id = 25, Name = "الفرقان", PageNum = 360, UnicodeName = "u", AyaCount = 77, type = false },
new Sura() { Id = 26, Name = "الشعراء", PageNum = 367, UnicodeName = "v", AyaCount = 227, type = false },
new Sura() { Id = 27, Name = "النمل", PageNum = 378, UnicodeName = "w", AyaCount = 95, type = false },
new Sura() { Id = 28, Name = "القصص", PageNum = 386, UnicodeName = "x", AyaCount = 88, type = false },
new Sura() { Id = 29, Name = "العنكبوت", PageNum = 397, UnicodeName = "y", AyaCount = 69, type = false },
new Sura() { Id = 30, Name = "الروم", PageNum = 405, UnicodeName = "z", AyaCount = 60, type = false },
new Sura() { Id = 31, Name = "لقمان", PageNum = 412, UnicodeName = "}", AyaCount = 33 , type = false},
new Sura() { Id = 32, Name = "السجدة", PageNum = 416, UnicodeName = "|" , AyaCount = 30, type = false},
new Sura() { Id = 33, Name = "الأحزاب", PageNum = 419, UnicodeName = "{", AyaCount = 73, type = true },
new Sura() { Id = 34, Name = "سبأ", PageNum = 429, UnicodeName = "~", AyaCount = 54, type = false },
new Sura() { Id = 35, Name = "فاطر", PageNum = 435, UnicodeName = "ﮯ", AyaCount = 45, type = false },
new Sura() { Id = 36, Name = "يس", PageNum = 441, UnicodeName = "¡" , AyaCount = 82, type = false},
new Sura() { Id = 37, Name = "الصافات", PageNum = 446, UnicodeName = "¢", AyaCount = 181, type = false },
new Sura() { Id = 38, Name = "ص", PageNum = 454, UnicodeName = "£", AyaCount = 86, type = false },
new Sura() { Id = 39, Name = "الزمر", PageNum = 459, UnicodeName = "¤", AyaCount = 72, type = false },
new Sura() { Id = 40, Name = "غافر", PageNum = 468, UnicodeName = "¥", AyaCount = 84 , type = false},
new Sura() { Id = 41, Name = "فصلت", PageNum = 478, UnicodeName = "¦" , AyaCount = 53, type = false},
new Sura() { Id = 42, Name = "الشورى", PageNum = 484, UnicodeName = "§", AyaCount = 50, type = false },
new Sura() { Id = 43, Name = "الزخرف", PageNum = 490, UnicodeName = "¨", AyaCount = 89, type = false },
new Sura() { Id = 44, Name = "الدخان", PageNum = 497, UnicodeName = "©", AyaCount = 56, type = false },
new Sura() { Id = 45, Name = "الجاثية", PageNum = 500, UnicodeName = "ª", AyaCount = 36, type = false },
new Sura() { Id = 46, Name = "الأحقاف", PageNum = 504, UnicodeName = "ﯛ", AyaCount = 34, type = false },
new Sura() { Id = 47, Name = "محمد", PageNum = 509, UnicodeName = "¬", AyaCount = 39 , type = true},
new Sura() { Id = 48, Name = "الفتح", PageNum = 513, UnicodeName = "®", AyaCount = 29 , type = true},
new Sura() { Id = 49, Name = "الحجرات", PageNum = 517, UnicodeName = "¯", AyaCount = 18, type = true },
new Sura() { Id = 50, Name = "ق", PageNum = 520, UnicodeName = "°" , AyaCount = 45, type = false},
new Sura() { Id = 51, Name = "الذاريات", PageNum = 523, UnicodeName = "±", AyaCount = 60, type = false },
new Sura() { Id = 52, Name = "الطور", PageNum = 526, UnicodeName = "²" , AyaCount = 47, type = false},
new Sura() { Id = 53, Name = "النجم", PageNum = 528, UnicodeName = "³" , AyaCount = 61, type = false},
new Sura() { Id = 54, Name = "القمر", PageNum = 531, UnicodeName = "´" , AyaCount = 55, type = false},
new Sura() { Id = 55, Name = "الرحمن", PageNum = 534, UnicodeName = "µ" , AyaCount = 77, type = true},
new Sura() { Id = 56, Name = "الواقعة", PageNum = 538, UnicodeName = "¶" , AyaCount = 99, type = false},
new Sura() { Id = 57, Name = "الحديد", PageNum = 541, UnicodeName = "¸" , AyaCount = 28, type = true},
new Sura() { Id = 58, Name = "المجادلة", PageNum = 546, UnicodeName = "¹" , AyaCount = 22 , type = true},
new Sura() { Id = 59, Name = "الحشر", PageNum = 549, UnicodeName = "º" , AyaCount = 24, type = true},
new Sura() { Id = 60, Name = "الممتحنة", PageNum = 552, UnicodeName = "ﯩ", AyaCount = 13 , type = true},
new Sura() { Id = 61, Name = "الصف", PageNum = 555, UnicodeName = "¼" , AyaCount = 14, type = true},
new Sura() { Id = 62, Name = "الجمعة", PageNum = 557, UnicodeName = "½" , AyaCount = 11, type = true},
new Sura() { Id = 63, Name = "المنافقون", PageNum = 558, UnicodeName = "¾" , AyaCount = 11, type = true},
new Sura() { Id = 64, Name = "التغابن", PageNum = 560, UnicodeName = "¿" , AyaCount = 18, type = true},
new Sura() { Id = 65, Name = "الطلاق", PageNum = 562, UnicodeName = "À" , AyaCount = 12, type = true},
new Sura() { Id = 66, Name = "التحريم", PageNum = 564, UnicodeName = "Á" , AyaCount = 12, type = true},
new Sura() { Id = 67, Name = "الملك", PageNum = 566, UnicodeName = "Â" , AyaCount = 30, type = false},
new Sura() { Id = 68, Name = "القلم", PageNum = 568, UnicodeName = "Ã" , AyaCount = 52, type = false},
new Sura() { Id = 69, Name = "الحاقة", PageNum = 571, UnicodeName = "Ä" , AyaCount = 52, type = false},
new Sura() { Id = 70, Name = "المعارج", PageNum = 573, UnicodeName = "Å" , AyaCount = 44, type = false},
new Sura() { Id = 71, Name = "نوح", PageNum = 575, UnicodeName = "Æ" , AyaCount = 30, type = false},
new Sura() { Id = 72, Name = "الجن", PageNum = 577, UnicodeName = "Ç" , AyaCount = 28, type = false},
new Sura() { Id = 73, Name = "المزمل", PageNum = 579, UnicodeName = "È" , AyaCount = 20, type = false},
new Sura() { Id = 74, Name = "المدثر", PageNum = 580, UnicodeName = "É" , AyaCount = 56, type = false},
new Sura() { Id = 75, Name = "القيامة", PageNum = 582, UnicodeName = "Ê" , AyaCount = 39, type = false},
new Sura() { Id = 76, Name = "الإنسان", PageNum = 584, UnicodeName = "Ë" , AyaCount = 31, type = true},
new Sura() { Id = 77, Name = "المرسلات", PageNum = 586, UnicodeName = "Ì" , AyaCount = 50, type = false},
new Sura() { Id = 78, Name = "النبأ", PageNum = 588, UnicodeName = "Í" , AyaCount = 40, type = false},
new Sura() { Id = 79, Name = "النازعات", PageNum = 589, UnicodeName = "Î" , AyaCount = 45, type = false},
new Sura() { Id = 80, Name = "عبس", PageNum = 591, UnicodeName = "Ï" , AyaCount = 41, type = false},
new Sura() { Id = 81, Name = "التكوير", PageNum = 592, UnicodeName = "Ð" , AyaCount = 28, type = false},
new Sura() { Id = 82, Name = "الانفطار", PageNum = 593, UnicodeName = "Ñ" , AyaCount = 19, type = false},
new Sura() { Id = 83, Name = "المطففين", PageNum = 594, UnicodeName = "Ò" , AyaCount = 36, type = false},
new Sura() { Id = 84, Name = "الانشقاق", PageNum = 596, UnicodeName = "Ó" , AyaCount = 25, type = false},
new Sura() { Id = 85, Name = "البروج", PageNum = 597, UnicodeName = "Ô" , AyaCount = 22, type = false},
new Sura() { Id = 86, Name = "الطارق", PageNum = 598, UnicodeName = "Õ" , AyaCount = 16, type = false},
new Sura() { Id = 87, Name = "الأعلى", PageNum = 598, UnicodeName = "Ö" , AyaCount = 19, type = false},
new Sura() { Id = 88, Name = "الغاشية", PageNum = 599, UnicodeName = "×" , AyaCount = 26, type = false},
new Sura() { Id = 89, Name = "الفجر", PageNum = 600, UnicodeName = "Ø" , AyaCount = 32, type = false},
new Sura() { Id = 90, Name = "البلد", PageNum = 601, UnicodeName = "Ù" , AyaCount = 20, type = false},
new Sura() { Id = 91, Name = "الشمس", PageNum = 602, UnicodeName = "Ú" , AyaCount = 16, type = false},
new Sura() { Id = 92, Name = "الليل", PageNum = 603, UnicodeName = "Û" , AyaCount = 21, type = false},
new Sura() { Id = 93, Name = "الضحى", PageNum = 604, UnicodeName = "Ü" , AyaCount = 11, type = false},
new Sura() { Id = 94, Name = "الشرح", PageNum = 604, UnicodeName = "Ý" , AyaCount = 8, type = false},
new Sura() { Id = 95, Name = "التين", PageNum = 604, UnicodeName = "Þ" , AyaCount = 8, type = false},
new Sura() { Id = 96, Name = "العلق", PageNum = 605, UnicodeName = "ß" , AyaCount = 20, type = false},
new Sura() { Id = 97, Name = "القدر", PageNum = 606, UnicodeName = "à" , AyaCount = 5, type = false},
new Sura() { Id = 98, Name = "البينة", PageNum = 606, UnicodeName = "á" , AyaCount = 8, type = true},
new Sura() { Id = 99, Name = "الزلزلة", PageNum = 607, UnicodeName = "â" , AyaCount = 8, type = true},
new Sura() { Id = 100, Name = "العاديات", PageNum = 607, UnicodeName = "ã" , AyaCount = 11, type = false},
new Sura() { Id = 101, Name = "القارعة", PageNum = 608, UnicodeName = "ä" , AyaCount = 10, type = false},
new Sura() { Id = 102, Name = "التكاثر", PageNum = 608, UnicodeName = "å" , AyaCount = 8, type = false},
new Sura() { Id = 103, Name = "العصر", PageNum = 609, UnicodeName = "æ" , AyaCount = 3, type = false},
new Sura() { Id = 104, Name = "الهمزة", PageNum = 609, UnicodeName = "ç" , AyaCount = 9, type = false},
new Sura() { Id = 105, Name = "الفيل", PageNum = 609, UnicodeName = "è" , AyaCount = 5, type = false},
new Sura() { Id = 106, Name = "قريش", PageNum = 610, UnicodeName = "é" , AyaCount = 5, type = false},
new Sura() { Id = 107, Name = "الماعون", PageNum = 610, UnicodeName = "ê" , AyaCount = 6, type = false},
new Sura() { Id = 108, Name = "الكوثر", PageNum = 610, UnicodeName = "ë" , AyaCount = 3, type = false},
new Sura() { Id = 109, Name = "الكافرون", PageNum = 611, UnicodeName = "ì" , AyaCount = 6, type = false},
new Sura() { Id = 110, Name = "النصر", PageNum = 611, UnicodeName = "í" ,AyaCount = 3, type = true},
new Sura() { Id = 111, Name = "المسد", PageNum = 611, UnicodeName = "î" , AyaCount = 5, type = false},
new Sura() { Id = 112, Name = "الإخلاص", PageNum = 612, UnicodeName = "ï" , AyaCount = 4, type = false},
new Sura() { Id = 113, Name = "الفلق", PageNum = 612, UnicodeName = "ð" , AyaCount = 5, type = false},
new Sura() { Id = 114, Name = "الناس", PageNum = 612, UnicodeName = "ñ" , AyaCount = 6, type = false}
            ];
            // Everything below can throw, for example when the table is missing or the file is
            // locked. The catch rolls the transaction back, so the old rows stay, and rethrows.
            using var transaction = context.Database.BeginTransaction();
            // Commit sits inside this try along with the data steps. A failure while committing
            // therefore takes the same rollback-and-rethrow path as a failure in the delete or the
            // save.
            try
            {
                // ExecuteDelete sends a single DELETE for the whole table straight to the database
                // when it is called; it does not wait for SaveChanges. It also bypasses the change
                // tracker, so any Sura entities this context already tracks are not marked as
                // deleted. It runs inside the transaction opened above because that transaction is
                // the context's current one.
                this.context.Suras.ExecuteDelete();
                // This only marks the 114 entities as Added in the tracker; nothing is written
                // yet. If entities with these keys are already tracked by this same context, EF
                // Core rejects the second instance with the same key, and that exception is
                // rethrown by the catch below.
                context.Suras.AddRange(Suras);
                // Writes all the inserts in a single SaveChanges call. The delete above is in the
                // same transaction, so if this call fails the table goes back to its old rows.
                context.SaveChanges();
                // Only after this call do the delete and the 114 inserts become permanent
                // together. If the process stops before reaching it, the transaction is never
                // committed and the table keeps its earlier contents.
                transaction.Commit();
            }
            catch (Exception)
            {
                // Rollback undoes the bulk delete along with any inserts already sent. The using
                // declaration disposes the transaction when the method exits either way, but
                // rolling back explicitly here ends the transaction before the exception leaves
                // the method.
                transaction.Rollback();
                // A bare throw rethrows the same exception object with its original stack trace.
                // The caller sees the real cause from the delete, the save or the commit, not a
                // wrapped or replaced exception.
                throw;
            }
        }
    }
}
