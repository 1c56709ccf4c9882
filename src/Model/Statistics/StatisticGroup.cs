using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Statistics;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Summary;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.Statistics
{
    /// <summary>
    /// Defines a group of hits.
    /// </summary>
    [PersistedEntity]
    public class StatisticGroup : StorableObject
    {

        /// <summary>
        /// Zeroes the stored counts of the named group for the given period.
        /// </summary>
        public static void Reset(string name, DateTime start, DateTime end)
        {
            var group = GetByName(name, false);

            // Only a counter's Start is tested, over the half-open range [start, end). A counter
            // that starts inside the range is zeroed even if its End lies past end. Counters are
            // kept and set to 0, not deleted.
            foreach (var stat in EntityStore.Query<StatisticCounter>().Where(i => i.Owner.Group == group && i.Start >= start && i.Start < end))
            {
                stat.Value = 0;
                EntityHelper.Save(stat);
            }
        }

        /// <summary>
        /// Gets a statisticGroup by its unique name
        /// </summary>
        public static StatisticGroup GetByName(string name, bool createIfNotExists)
        {
            var group = EntityStore.CachedQuery<StatisticGroup>()
                                    .Where(i => i.Name == name)
                                    .FirstOrDefault();

            // The group is created only when the caller asks for it. Otherwise a missing name
            // yields null.
            if (group == null & createIfNotExists)
            {
                group = new StatisticGroup();
                group.Name = name;
                // The new entity is stored immediately so it gets an ID. It is then reloaded by
                // that ID, and the caller works with the instance from the store rather than the
                // one constructed here.
                EntityHelper.SaveEager(group);
                group = EntityStore.Load<StatisticGroup>(group.ID);
            }

            return group;
        }

        /// <summary>
        /// Gets/Sets the unique name of the statistic.
        /// </summary>
        [Searchable]
        [DefaultOutput]
        [PersistedProperty(Unique=true)]
        [DeniedPermissions(AuthorizationLevel.Update)]
        public virtual string Name { get; set; }


        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Called when an entity of a particular type &quot;hits&quot; a statistic.
        /// </summary>
        public virtual void Hit([DynamicEnumerator] IStatisticable entity, DateTime date, int amount)
        {
            // A null item is ignored and records no hit.
            if (entity == null)
            {
                return;
            }


            // There is at most one Statistic per group and item pair, and it is created on the
            // first hit for that item.
            var stat = EntityStore.Query<Statistic>().Where(i => i.Group == this
                                                    && i.EntityID == entity.ID
                                                ).FirstOrDefault();

            if (stat == null)
            {
                stat = new Statistic();
                stat.Group = this;
                stat.EntityID = entity.ID;
                // The store type path is recorded so the typed reports can match this statistic
                // against the path list of T and its derived types.
                stat.EntityPath = EntityStore.GetStoreType(entity).GetPath().ToString();
                // Stored eagerly and reloaded so the counter update below goes to the persisted
                // statistic.
                EntityHelper.SaveEager(stat);
                stat = EntityStore.Load<Statistic>(stat.ID);
            }
            
            stat.Hit(date, amount);
            EntityHelper.Save(this);
        }

        public static void Hit(string statGroupName)
        {
            // One hit, stamped with local time.
            Hit(statGroupName, DateTime.Now, 1);
        }

        public static void Hit(string statGroupName, DateTime date)
        {
            Hit(statGroupName, date, 1);
        }

        public static void Hit(string statGroupName, DateTime date, int amount)
        {
            // The first hit on an unknown name creates the group.
            var statGrp = StatisticGroup.GetByName(statGroupName, true);
            statGrp.Hit(date, amount);
        }

        /// <summary>
        /// Called to aggregate counters.
        /// </summary>
        public virtual void Hit(DateTime date, int amount)
        {
            // The group-wide statistic is the one with a null EntityID, which keeps it apart from
            // the per-item statistics of the same group.
            var stat = EntityStore.Query<Statistic>().Where(i => i.Group == this 
                                                    && i.EntityID == null
                                                ).FirstOrDefault();

            if (stat == null)
            {
                stat = new Statistic();
                stat.Group = this;
                EntityHelper.SaveEager(stat);
                stat = EntityStore.Load<Statistic>(stat.ID);
            }

            stat.Hit(date, amount);
            EntityHelper.Save(this);
        }


        public static int GetStatisticsCount(string groupName, DateTime start, DateTime end)
        {
            // Unlike Reset, this counts a counter only when both its Start and End fall inside
            // [start, end].
            return EntityStore.Query<StatisticCounter>().Where(i => i.Owner.Group.Name == groupName && i.Start >= start && i.End <= end)
                    .Sum(i => (int?)i.Value) ?? 0;
        }

        public static int GetStatisticsCount<T>(string groupName, DateTime start, DateTime end) where T : IStatisticable
        {
            var stats = EntityStore.Query<StatisticCounter>().Where(i => i.Owner.Group.Name == groupName && i.Start >= start && i.End <= end);
            var ids = EntityStore.Query<T>().Select(j => j.ID);
            // Only counters owned by a tracked item are counted here. The group-wide statistic,
            // whose EntityID is null, is excluded. The set of ids covers every stored instance of
            // T.
            var counterValues = stats.Where(i => ids.Contains(i.Owner.EntityID.Value)).Select(i => i.Value);
            // An empty selection returns 0 directly, so the Sum below only runs when there is at
            // least one value.
            if (counterValues.Count() == 0)
            {
                return 0;
            }
            return counterValues.Sum();
        }

        /// <summary>
        /// Returns the group's series for items of type T, rolled up at the chosen zoom level.
        /// </summary>
        public virtual IEnumerable<CalculatedStatistic> GetStatistics<T>(SummaryZoomLevel zoomLevel, DateTime start, DateTime end) where T : IStatisticable
        {
            switch (zoomLevel)
            {
                case SummaryZoomLevel.Daily:
                    return GetStatisticsDaily<T>(start, end);
                case SummaryZoomLevel.Weekly:
                    return GetStatisticsWeekly<T>(start, end);
                case SummaryZoomLevel.Monthly:
                    return GetStatisticsMonthly<T>(start, end);
                case SummaryZoomLevel.Yearly:
                    return GetStatisticsYearly<T>(start, end);
            }
            // Any zoom level not listed above throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// The requested type comes first, then every derived type. Per-type reports therefore
        /// include hits recorded against subclasses of T.
        /// </summary>
        private List<string> GetPathList(Type t)
        {
            var list = new List<string>();
            list.Add(t.GetPath().ToString());
            foreach (var type in ModelStore.GetDerivedTypes(t))
            {
                list.Add(type.GetPath().ToString());
            }
            return list;
        }


        private IEnumerable<CalculatedStatistic> GetStatisticsDaily<T>(DateTime start, DateTime end) where T : IStatisticable
        {
            var type = typeof(T);

            var paths = GetPathList(type);

            //Roll up stats on a day level.
            var rolledUp = EntityStore.Query<StatisticCounter>().Where(i => i.Owner.Group == this && paths.Contains(i.Owner.EntityPath) && i.Start >= start && i.End <= end)
                                .GroupBy(i => i.Start)
                                    .Select(i => new CalculatedStatistic() { Start = i.Key, Value = i.Sum(j => j.Value) })
                                    .OrderBy(i => i.Start);


            // Days with no counters are supplied by FillGaps for the whole start to end range, so
            // callers get a continuous series.
            return StatisticOrganiser.FillGaps(rolledUp, SummaryZoomLevel.Daily, start, end);

        }

        private IEnumerable<CalculatedStatistic> GetStatisticsWeekly<T>(DateTime start, DateTime end) where T : IStatisticable
        {
            var type = typeof(T);

            var paths = GetPathList(type);

            //Roll up stats on a day level.
            var rolledUp = EntityStore.CachedQuery<StatisticCounter>().Where(i => i.Owner.Group == this && paths.Contains(i.Owner.EntityPath) && i.Start >= start && i.End <= end)
                                .GroupBy(i => i.Start)
                                    .Select(i => new CalculatedStatistic() { Start = i.Key, Value = i.Sum(j => j.Value) })
                                    .OrderBy(i => i.Start);

            // Grouping is by exact counter Start, and FillGaps is given the weekly level for the
            // range.
            return StatisticOrganiser.FillGaps(rolledUp, SummaryZoomLevel.Weekly, start, end);

        }

        private IEnumerable<CalculatedStatistic> GetStatisticsMonthly<T>(DateTime start, DateTime end) where T : IStatisticable
        {
            var type = typeof(T);

            var paths = GetPathList(type);
            //Roll up stats on a month level.
            var rolledUp = EntityStore.CachedQuery<StatisticCounter>().Where(i => i.Owner.Group == this && paths.Contains(i.Owner.EntityPath) && i.Start >= start && i.End <= end)
                                .GroupBy(i => new { Year = i.Start.Year, Month = i.Start.Month })
                                    .Select(i => new CalculatedStatistic() { Start = new DateTime(i.Key.Year, i.Key.Month, 1), Value = i.Sum(j => j.Value) });

            return StatisticOrganiser.FillGaps(rolledUp, SummaryZoomLevel.Monthly, start, end);

        }

        private IEnumerable<CalculatedStatistic> GetStatisticsYearly<T>(DateTime start, DateTime end) where T : IStatisticable
        {
            var type = typeof(T);

            var paths = GetPathList(type);
            //Roll up stats on a year level.
            var rolledUp = EntityStore.CachedQuery<StatisticCounter>().Where(i => i.Owner.Group == this && paths.Contains(i.Owner.EntityPath) && i.Start >= start && i.End <= end)
                                .GroupBy(i => i.Start.Year)
                                    .Select(i => new CalculatedStatistic() { Start = new DateTime(i.Key, 1, 1), Value = i.Sum(j => j.Value) });

            return StatisticOrganiser.FillGaps(rolledUp, SummaryZoomLevel.Yearly, start, end);

        }


        /// <summary>
        /// Same roll-ups as the typed overload, but over every statistic in the group, whatever its
        /// owning item type.
        /// </summary>
        public virtual IEnumerable<CalculatedStatistic> GetStatistics(SummaryZoomLevel zoomLevel, DateTime start, DateTime end)
        {
            switch (zoomLevel)
            {
                case SummaryZoomLevel.Daily:
                    return GetStatisticsDaily(start, end);
                case SummaryZoomLevel.Weekly:
                    return GetStatisticsWeekly(start, end);
                case SummaryZoomLevel.Monthly:
                    return GetStatisticsMonthly(start, end);
                case SummaryZoomLevel.Yearly:
                    return GetStatisticsYearly(start, end);
            }
            throw new NotImplementedException();
        }

        private IEnumerable<CalculatedStatistic> GetStatisticsDaily(DateTime start, DateTime end)
        {
            //Roll up stats on a day level.
            var rolledUp = EntityStore.Query<StatisticCounter>().Where(i => i.Owner.Group == this && i.Start >= start && i.End <= end)
                                .GroupBy(i => i.Start)
                                    .Select(i => new CalculatedStatistic() { Start = i.Key, Value = i.Sum(j => j.Value) });


            return StatisticOrganiser.FillGaps(rolledUp, SummaryZoomLevel.Daily, start, end);

        }

        private IEnumerable<CalculatedStatistic> GetStatisticsWeekly(DateTime start, DateTime end)
        {
            //Roll up stats on a day level.
            var rolledUp = EntityStore.Query<StatisticCounter>().Where(i => i.Owner.Group == this && i.Start >= start && i.End <= end)
                                .GroupBy(i => i.Start)
                                    .Select(i => new CalculatedStatistic() { Start = i.Key, Value = i.Sum(j => j.Value) })
                                    .OrderBy(i => i.Start);

            return StatisticOrganiser.FillGaps(rolledUp, SummaryZoomLevel.Weekly, start, end);

        }

        private IEnumerable<CalculatedStatistic> GetStatisticsMonthly(DateTime start, DateTime end)
        {
            //Roll up stats on a month level.
            var rolledUp = EntityStore.Query<StatisticCounter>().Where(i => i.Owner.Group == this && i.Start >= start && i.End <= end)
                                .GroupBy(i => new { i.Start.Year, i.Start.Month })
                                    .Select(i => new CalculatedStatistic() { Start = new DateTime(i.Key.Year, i.Key.Month, 1), Value = i.Sum(j => j.Value) });

            return StatisticOrganiser.FillGaps(rolledUp, SummaryZoomLevel.Monthly, start, end);

        }

        private IEnumerable<CalculatedStatistic> GetStatisticsYearly(DateTime start, DateTime end)
        {
            //Roll up stats on a year level.
            var rolledUp = EntityStore.Query<StatisticCounter>().Where(i => i.Owner.Group == this && i.Start >= start && i.End <= end)
                                .GroupBy(i => i.Start.Year)
                                    .Select(i => new CalculatedStatistic() { Start = new DateTime(i.Key, 1, 1), Value = i.Sum(j => j.Value) });


            return StatisticOrganiser.FillGaps(rolledUp, SummaryZoomLevel.Yearly, start, end);

        }
    }
}
