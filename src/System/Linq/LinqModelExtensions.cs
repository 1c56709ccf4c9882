/*
 * Builds Dynamic LINQ predicate text from an entity type's mapping and applies it as a quick
 * search. The text ORs one clause for each member marked Searchable, goes one level into related
 * mappings, and binds the search text as parameter @0 of Where. When no clause can be built,
 * QuickSearch returns the source unfiltered. The file also holds random ordering helpers, a copy
 * of a query into a typed list, and a path reader for expressions.
 */
using System.Linq.Dynamic.Core;
using CALRIBEX.TELRARA;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace System.Linq
{
    public static class LinqModelExtensions
    {
        /// <summary>
        /// Joins the clauses with " || ", prefixing each member name with basePath when one is
        /// given. The depth starts at 0, and related mappings are searched at depth 1. A related
        /// mapping reached at depth 2 returns null, so nothing deeper is searched. The result is
        /// null when no clause was produced.
        /// </summary>
        private static string GetDynamicLinqString(string basePath, Class mapping, string searchString, QuickSearchMode mode, int depth)
        {
            if (depth > 1)
            {
                return null;
            }
            string where = null;
            // The Searchable attribute is also found when it is inherited.
            var items = from i in mapping.AllItems()
                        where i.PropertyInfo.IsDefined<SearchableAttribute>(true)
                        select i;
            foreach(var item in items)
            {
                //If it's a RelatedMapping, do a recursive search
                if(item is IRelatedMapping)
                {
                    var relatedMapping = item as IRelatedMapping;                    
                    // The related member's name becomes the base path of its clauses, so a
                    // searchable Name under Customer becomes Customer.Name.
                    string relatedQuery = GetDynamicLinqString(item.Name, relatedMapping.Mapping, searchString, mode, depth + 1);
                    if (!string.IsNullOrEmpty(relatedQuery))
                    {
                        if(string.IsNullOrEmpty(where))
                        {
                            where = relatedQuery;
                        }
                        else
                        {
                            where = string.Format("{0} || {1}", where, relatedQuery);
                        }
                    }
                }
                else
                {
                    // The format keeps {0} for the member path. In Contains mode, base path
                    // Customer and item Name give Customer.Name.Contains(@0).
                    string query_part = GetDynamicLinqFormat(item, searchString, mode);
                    if (!string.IsNullOrEmpty(query_part))
                    {
                        if (string.IsNullOrEmpty(where))
                        {
                            if (!string.IsNullOrEmpty(basePath))
                            {
                                string path = string.Format("{0}.{1}", basePath, item.Name);
                                where = string.Format(query_part, path);
                            }
                            else
                            {
                                where = string.Format(query_part, item.Name);
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(basePath))
                            {                                
                                string path = string.Format("{0}.{1}", basePath, item.Name);
                                where = string.Format("{0} || {1}", where, string.Format(query_part, path));
                            }
                            else
                            {
                                where = string.Format("{0} || {1}", where, string.Format(query_part, item.Name));
                            }
                        }
                    }
                }
                
               
            }
            return where;
        }
        /// <summary>
        /// This function returns a string that is expected to be used with the Dynamic LINQ IQueryable.Where(string predicate, params object[] values)
        /// </summary>
        /// <param name="t">The element type whose mapping is searched</param>
        /// <param name="path">The base path of the searched members</param>
        /// <param name="searchString">The text to search for</param>
        /// <param name="mode">The quick search mode</param>
        private static string GetDynamicLinqString(Type t, string path, string searchString, QuickSearchMode mode)
        {
            var mapping = t.GetMapping();
            return GetDynamicLinqString(path, mapping, searchString, mode, 0);
        }
        /// <summary>
        /// Retrieves the DynamicLinq string queryfor a ValueItem
        /// </summary>
        private static string GetDynamicLinqFormat(ValueItem item, string searchString, QuickSearchMode mode)
        {
            // Only int members are searched as numbers; every other content type gets a string
            // clause.
            if (item.ContentType == typeof(int))
            {
                return GetDynamicLinqFormatForNumeric(item, searchString);
            }
            return GetDynamicLinqFormatForString(item, searchString, mode);            
        }
        private static string GetDynamicLinqFormatForNumeric(ValueItem item, string searchString)
        {
            try
            {
                // The number is written into the clause itself rather than passed as @0. Search
                // text 42 gives "{0} == 42", while text such as abc fails to convert and returns
                // null, so that member adds no clause.
                var number = Convert.ChangeType(searchString, item.ContentType);
                return "{0} == " + number.ToString();
            }
            catch { return null; }            
        }

        private static string GetDynamicLinqFormatForString(ValueItem item, string searchString, QuickSearchMode mode)
        {
            string format = null;
            // An unmatched mode leaves format null, which leads to the exception below.
            switch (mode)
            {
                case QuickSearchMode.Contains:
                    format = @"{0}.Contains(@0)";
                    break;
                case QuickSearchMode.StartsWith:
                    format = @"{0}.StartsWith(@0)";
                    break;
                case QuickSearchMode.Endswith:
                    format = @"{0}.EndsWith(@0)";
                    break;
                case QuickSearchMode.Equals:
                    format = @"{0} == @0";
                    break;
                default:
                    break;
            }
            if(string.IsNullOrEmpty(format))
            {
                throw new Exception("Invalid Quicksearch mode");
            }
            return format;
        }
        public static IQueryable<TSource> QuickSearch<TSource>(this IQueryable<TSource> source, string queryString, QuickSearchMode mode)
        {
            string dynamicLinqQuery = GetDynamicLinqString(source.ElementType, null, queryString, mode);
           
            if (string.IsNullOrEmpty(dynamicLinqQuery))
            {
                return source;
            }
            // @0 in the string clauses is bound to queryString here.
            return source.Where(dynamicLinqQuery, queryString);

        }
        public static IQueryable QuickSearch(this IQueryable source, string path, string queryString, QuickSearchMode mode)
        {
            if (!string.IsNullOrEmpty(path))
            {
                // NavigateTo resolves the path against the element type's mapping.
                var destination = source.ElementType.GetMapping().NavigateTo(path);
                if (destination is RelatedCollection)
                {
                    // The clauses name the members of the collection's elements.
                    string dynamicLinqQuery = GetDynamicLinqString(null, ((IRelatedMapping)destination).Mapping, queryString, mode, 0);
                    if (string.IsNullOrEmpty(dynamicLinqQuery))
                    {
                        return source;
                    }
                    return source.Where(string.Format("{0}.Any({1})", path, dynamicLinqQuery), queryString);
                }
                else
                {
                    throw new NotImplementedException();
                }
            }
            else
            {
               string dynamicLinqQuery = GetDynamicLinqString(source.ElementType, null, queryString, mode);
               if (string.IsNullOrEmpty(dynamicLinqQuery))
               {
                   return source;
               }
               return source.Where(dynamicLinqQuery, queryString);
            }
        }
        public static IQueryable QuickSearch(this IQueryable source, string queryString, QuickSearchMode mode)
        {
            return source.QuickSearch(null, queryString, mode);
        }
        public static IQueryable QuickSearch(this IQueryable source, string queryString)
        {
            // The mode comes from the configured default search mode of the entity store.
            return source.QuickSearch(queryString, Application.Current.Configuration.EntityStore.DefaultSearchMode);            
        }
        public static IQueryable<TSource> QuickSearch<TSource>(this IQueryable<TSource> source, string queryString)
        {
            return QuickSearch<TSource>(source, queryString, Application.Current.Configuration.EntityStore.DefaultSearchMode);
        }


        public static IQueryable<T> OrderByRandom<T>(this IQueryable<T> sender) where T : IEntity
        {                       
            // OrderBy takes a fresh Guid as each element's key and ignores the element. When the
            // query runs in memory, the order therefore changes from one run to the next.
            return sender.OrderBy(i => LinqModelExtensions.NewID(i));
            
        }
        public static IQueryable<T> OrderByRandom<T>(this IQueryable<T> sender, int seed) where T : IEntity
        {
            ParameterExpression parameter = Expression.Parameter(typeof(T), "i");
            // The key expression is (long)seed times the element's CreatedDate.Ticks. It is read
            // through IEntity getters, so it does not depend on how T declares those members.
            Expression operand = Expression.Multiply(Expression.Convert(Expression.Constant(seed),typeof(long)), Expression.Property(Expression.Property(Expression.Convert(parameter, typeof(IEntity)), typeof(IEntity).GetMethod("get_CreatedDate")), typeof(DateTime).GetMethod("get_Ticks")));
            // The lambda calls Random with the queryable itself as a constant and the product as
            // the seed.
            var function = Expression.Lambda<Func<T, int>>(Expression.Call(null, typeof(LinqModelExtensions).GetMethod("Random", new[] { typeof(object), typeof(long) }), new Expression[] { Expression.Constant(sender), operand }), new ParameterExpression[] { parameter });
            return sender.OrderBy(function);

        }
        public static Guid NewID(object pointer)
        {
            return Guid.NewGuid();
        }
        public static int Random(object pointer, long seed)
        {
            throw new NotImplementedException();
        }

        public static IList ToArrayList(this IQueryable source)
        {
            // The list's element type comes from EntityStore.GetStoreType rather than from
            // ElementType. The query is enumerated once, and each element is added through the
            // non-generic IList.Add.
            var type = EntityStore.GetStoreType(source.ElementType);
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(new[] { type }));

            foreach (var item in source)
            {
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Unlike the GetPath extension above, method calls are not handled here and throw.
        /// </summary>
        public static string GetPath(Expression expr)
        {
            if (expr is UnaryExpression)
            {
                expr = ((UnaryExpression)expr).Operand;
            }

            if (expr is MemberExpression || expr is ParameterExpression)
            {
                string elem = expr.ToString();
                int dot = elem.IndexOf('.');
                return elem.Substring(dot + 1);
            }

            if (expr is LambdaExpression)
            {
                return GetPath(((LambdaExpression)expr).Body);
            }
            throw new Exception("This expression cannot be evaluated. Cannot determine property location.");
        }
    }
}
