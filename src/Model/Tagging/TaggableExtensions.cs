using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Tagging;

namespace CALRIBEX.TELRARA.Model.Tagging
{
    public static class TaggableExtensions
    {
        /// <summary>
        /// Finds other items of type T that carry every tag of the sender, not just one of them;
        /// each tag adds another Where filter.
        /// </summary>
        public static IQueryable<T> GetRelatedItems<T>(this ITaggable sender) where T : ITaggable
        {
            // Without tags nothing would filter the query, so an empty list is returned instead of
            // every item.
            if(sender.Tags == null || sender.Tags.Count == 0)
            {
                return new List<T>().AsQueryable();
            }

            var query = EntityStore.Query<T>();
            // Excludes the sender itself, which always matches its own tags.
            query = query.Where(i => i.ID != sender.ID);
            foreach(var item in sender.Tags)
            {
                query = query.Where(string.Format("Tags.Any(ID == Guid.Parse(\"{0}\"))", item.ID));
            }

            return query;
        }

        /// <summary>
        /// categoryID is a dotted path such as "2.5"; a path with no matching tag is ignored
        /// without error.
        /// </summary>
        public static void AddTag(this ITaggable sender, string categoryID)
        {
            var tag = Tag.GetByCategoryID(categoryID);
            if (tag != null)
            {
                if(sender.Tags == null)
                {
                    sender.Tags = new List<Tag>();
                }

                sender.Tags.Add(tag);
            }
        }
    }
}
