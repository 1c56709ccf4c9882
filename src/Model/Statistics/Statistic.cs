using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Summary;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.Statistics
{
    /// <summary>
    /// Represents a collection of hits for a specific entity (GUID, Path).
    /// </summary>
    [PersistedEntity(PersistMode = PersistMode.RootClass)]
    [KnownEntity(typeof(StatisticCounter))]
    [DeniedPermissions(AuthorizationLevel.Query)]
    public class Statistic : StorableObject
    {
        /// <summary>
        /// The statistic group
        /// </summary>
        /// <value></value>
        [PersistedProperty(Unique = true)]
        [DynamicEnumerator]
        [AvailablePermission(AuthorizationLevel.Select)]
        public virtual StatisticGroup Group { get; set; }

        /// <summary>
        /// The hitten id
        /// </summary>
        /// <value></value>
        [PersistedState]
        [DeniedPermissions(AuthorizationLevel.FullControl)]
        public virtual Guid? EntityID { get; set; }

        /// <summary>
        /// The hitten path
        /// </summary>
        /// <value></value>
        [PersistedState]
        [DeniedPermissions(AuthorizationLevel.FullControl)]
        [Searchable]
        public virtual string EntityPath { get; set; }

        /// <summary>
        /// The count of all hits
        /// </summary>
        /// <value></value>
        [DefaultOutput]
        public virtual int TotalAmount
        {
            // Sum of all daily counters of this statistic, across the whole time range.
            get
            {
                // A statistic that is not yet saved cannot be the Owner of stored counters, so the
                // store is not queried.
                if (!this.IsSaved)
                    return 0;

                return EntityStore.Query<StatisticCounter>().Where(i => i.Owner == this).Sum(i => (int?)i.Value) ?? 0;
            }
        }

        #region Statics

        /// <summary>
        /// Gets the visite count for a specified time span
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="groupName"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static int GetCount(IStatisticable entity, string groupName, DateTime start, DateTime end)
        {
            // Only the first statistic of that group and entity is used. None means zero hits.
            var item = GetStatistics(entity, groupName, start, end);

            if (item == null)
                return 0;

            // Adds up the zero-filled daily slots. A counter counts only if it lies fully inside
            // the range: with end 10 Mar 00:00, the 9 Mar counter (ending 10 Mar 00:00) is
            // included.
            return item.GetStatistics(SummaryZoomLevel.Daily, start, end)
                .Sum(i => i.Value);
        }

        /// <summary>
        /// Gets the minimum date for the specified GUID
        /// Null of no Hit has been set
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static DateTime? GetMinDate(IStatisticable entity)
        {
            // Looks across all groups of the entity. Start is selected as a non-nullable DateTime,
            // so an empty result gives default(DateTime), not null.
            DateTime? date =
                EntityStore.Query<StatisticCounter>()
                .Where(i => i.Owner.EntityID == entity.ID)
                .OrderBy(i => i.Start)
                .Select(i => i.Start)
                .FirstOrDefault();

            // default(DateTime) means no counter was found, and it is reported as null.
            if (date == default(DateTime))
                return null;

            return date;
        }

        /// <summary>
        /// Gets the minimum date for the specified GUID
        /// Null of no Hit has been set
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public static DateTime? GetMinDate(IStatisticable entity, string groupName)
        {
            // The false argument is passed through unchanged. An unknown group name gives null.
            var statGroup = StatisticGroup.GetByName(groupName, false);

            if (statGroup == null)
                return null;

            DateTime? date =
                EntityStore.Query<StatisticCounter>()
                .Where(i => i.Owner.Group == statGroup && i.Owner.EntityID == entity.ID)
                .OrderBy(i => i.Start)
                .Select(i => i.Start)
                .FirstOrDefault();

            if (date == default(DateTime))
                return null;

            return date;
        }

        /// <summary>
        /// Gets all available statitics for the specified entity (GUID)
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>       
        public static IEnumerable<Statistic> GetStatistics(IStatisticable entity, DateTime start, DateTime end)
        {
            // A statistic is returned once per entity and group if at least one of its counters
            // lies fully within [start, end].
            return EntityStore.Query<StatisticCounter>()
                        .Where(i => i.Owner.EntityID == entity.ID && i.Start >= start && i.End <= end)
                        .Select(i => i.Owner)
                        .Distinct();
        }

        /// <summary>
        /// Gets the specified gui stats
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="groupName"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static Statistic GetStatistics(IStatisticable entity, string groupName, DateTime start, DateTime end)
        {
            // start and end do not filter here. The match is on group name and entity only.
            return EntityStore.Query<Statistic>()
                        .Where(i => i.Group.Name == groupName && i.EntityID == entity.ID)
                        .FirstOrDefault();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Gets the daily, weekly, monthly or yearly hit counts
        /// </summary>
        /// <param name="zoomLevel"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public virtual IEnumerable<CalculatedStatistic> GetStatistics(SummaryZoomLevel zoomLevel, DateTime start, DateTime end)
        {            
            // Any zoom level other than the four listed throws NotImplementedException.
            switch (zoomLevel)
            {
                case SummaryZoomLevel.Daily:
                    return this.GetStatisticsDaily(start, end);

                case SummaryZoomLevel.Weekly:
                    return this.GetStatisticsWeekly(start, end);

                case SummaryZoomLevel.Monthly:
                    return this.GetStatisticsMonthly(start, end);

                case SummaryZoomLevel.Yearly:
                    return this.GetStatisticsYearly(start, end);

                default:
                    throw new NotImplementedException();
            }
        }

        IEnumerable<CalculatedStatistic> GetStatisticsDaily(DateTime start, DateTime end)
        {
            // The entity is loaded by EntityID and handed on to FillGaps.
            var owner = EntityStore.Load(EntityID);

            // One row per stored daily counter. FillGaps then requires each Start to fall exactly
            // on a generated day key.
            var statData =
                EntityStore.Query<StatisticCounter>()
                    .Where(i => i.Owner == this && i.Start >= start && i.End <= end)
                    .OrderBy(i => i.Start)
                    .Select(i => new CalculatedStatistic
                    {
                        Start = i.Start,
                        Value = i.Value
                    });

            return StatisticOrganiser.FillGaps(owner, statData, SummaryZoomLevel.Daily, start, end);
        }

        IEnumerable<CalculatedStatistic> GetStatisticsWeekly(DateTime start, DateTime end)
        {
            var owner = EntityStore.Load(EntityID);

            var statData =
                EntityStore.Query<StatisticCounter>()                
                    .Where(i => i.Owner == this && i.Start >= start && i.End <= end)
                    .OrderBy(i => i.Start)
                    .Select(i => new CalculatedStatistic
                    {
                        Start = i.Start,
                        Value = i.Value
                    });

            return StatisticOrganiser.FillGaps(owner, statData, SummaryZoomLevel.Weekly, start, end);
        }

        IEnumerable<CalculatedStatistic> GetStatisticsMonthly(DateTime start, DateTime end)
        {
            var owner = EntityStore.Load(EntityID);

            // Sums are grouped by month in the query. FillGaps then adds each sum to its day 1
            // slot.
            var statData =
                EntityStore.Query<StatisticCounter>()
                    .Where(i => i.Owner == this && i.Start >= start && i.End <= end)
                    .GroupBy(i => new { i.Start.Month, i.Start.Year })
                    .Select(i => new CalculatedStatistic
                    {
                        Start = new DateTime(i.Key.Year, i.Key.Month, 1),
                        Value = i.Sum(j => j.Value)
                    });

            return StatisticOrganiser.FillGaps(owner, statData, SummaryZoomLevel.Monthly, start, end);
        }

        IEnumerable<CalculatedStatistic> GetStatisticsYearly(DateTime start, DateTime end)
        {
            var owner = EntityStore.Load(EntityID);

            // Sums are grouped by year. Start is rebuilt as 1 Jan so that it matches the yearly
            // key.
            var statData =
               EntityStore.Query<StatisticCounter>()
                    .Where(i => i.Owner == this && i.Start >= start && i.End <= end)
                    .GroupBy(i => i.Start.Year)
                    .Select(i => new CalculatedStatistic
                    {
                        Start = new DateTime(i.Key, 1, 1),
                        Value = i.Sum(j => j.Value)
                    });
                        
            return StatisticOrganiser.FillGaps(owner, statData, SummaryZoomLevel.Yearly, start, end);
        }

        /// <summary>
        /// Increments hit count
        /// </summary>
        /// <param name="date"></param>
        /// <param name="amount"></param>
        public virtual void Hit(DateTime date, int amount)
        {
            // Finds the counter whose [Start, End) contains date: a hit at midnight counts in the
            // day that starts then.
            var counter = EntityStore.Query<StatisticCounter>()
                .Where(i => i.Owner == this && i.Start <= date && i.End > date)
                .FirstOrDefault();

            if (counter == null)
            {
                // A new counter covers one calendar day: date 5 Mar 14:30 gives Start 5 Mar 00:00
                // and End 6 Mar 00:00.
                counter = new StatisticCounter();
                counter.Start = date.Date;
                counter.End = date.Date.AddDays(1.0);
                counter.Owner = this;
            }

            // amount is added as given, so a negative amount lowers the count. The counter is
            // saved whether it is new or existing.
            counter.Value += amount;
            EntityHelper.Save(counter);
        }

        #endregion
    }
}
