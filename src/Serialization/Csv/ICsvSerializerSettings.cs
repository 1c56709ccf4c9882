/*
 * CSV serializer settings: a sequence of columns and the text Encoding.
 */
using System.Collections.Generic;
using System.Text;

namespace CALRIBEX.TELRARA.Serialization.Csv
{
    public interface ICsvSerializerSettings
    {
        IEnumerable<CsvColumn> GetColumns();        
        Encoding Encoding { get; }
    }
}
