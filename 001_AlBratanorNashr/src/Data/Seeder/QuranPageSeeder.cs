using Newtonsoft.Json;

namespace Al_Bratanor_Nashr.Data.Seeder;

internal partial class QuranPageSeeder
{
    /// <summary>
    /// Context whose lifetime the caller owns.
    /// </summary>
    private NasherContext en;

    public QuranPageSeeder(NasherContext nasherContext)
    {
        this.en = nasherContext;
    }
}
