using System;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Statistics.Charting;

namespace CALRIBEX.TELRARA.Model.Statistics
{
    /// <summary>
    /// A statistic that can chart data for one kind of entity.
    /// </summary>
    public interface IEntityStatistic
    {
        Type EntityType
        {
            get;
        }

        /// <summary>
        /// Tells whether this statistic applies to the given content pointer.
        /// </summary>
        bool Validate(IContentPointer pointer);
        IEnumerable<ChartItem> GetData(IEntity entity, DateTime startDate, DateTime endDate);


        string Name
        {
            get;
        }
    }
}
