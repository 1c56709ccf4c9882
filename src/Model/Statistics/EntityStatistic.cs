using System;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Statistics.Charting;

namespace CALRIBEX.TELRARA.Model.Statistics
{
	/// <summary>
	/// Base for a named statistic that produces chart items for one entity over a date range; the
	/// entity type is fixed at construction.
	/// </summary>
	public abstract class EntityStatistic : IEntityStatistic
	{
		public EntityStatistic(string name, Type entityType)
		{
			Name = name;
			EntityType = entityType;
		}
		public Type EntityType { get; private set; }
		/// <summary>
		/// Accepts every pointer unless a subclass overrides it.
		/// </summary>
		public virtual bool Validate(IContentPointer pointer)
		{
			return true;
		}

		public string Name
		{
			get;
			private set;
		}
		public abstract IEnumerable<ChartItem> GetData(IEntity entity, DateTime startDate, DateTime endDate);
	}
}
