namespace CALRIBEX.TELRARA.Serialization.Csv
{
    /// <summary>
    /// One column of a CSV export, as given by ICsvSerializerSettings.GetColumns().
    /// </summary>
    public class CsvColumn
    {
    }
}
