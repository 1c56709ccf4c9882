using System;
using System.Linq;
using System.Reflection;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Mapping
{
    public partial class MappingStoreValueRetriever
    {
        partial void QueryEntities(Type type, ref IQueryable result)
        {
            result = EntityStore.Query(type);
        }

        partial void LoadEntity(object id, ref object entity)
        {
            entity = EntityStore.Load(id);
        }

        /// <summary>
        /// Every stored entity that references the instance (directly or in a collection) has the
        /// reference removed and is saved.
        /// </summary>
        partial void RemoveEntityAssociations(IEntity instance)
        {
            foreach (var mapping in MappingStore.GetModel().Mappings.Where(m => m.IsPersistent))
            {
                foreach (var relation in mapping.Relations.Where(r => r.IsPersistent && instance.GetType().Inherits(r.ContentType)))
                {
                    foreach (IEntity owner in EntityStore.Query(mapping.ContentType))
                    {
                        if (relation is RelatedCollection)
                        {
                            var list = relation.GetValue(owner) as System.Collections.IList;
                            if (list != null && list.Contains(instance))
                            {
                                list.Remove(instance);
                                EntityHelper.Save(owner);
                            }
                        }
                        else if (!(relation is RelatedCollectionBase) && Object.Equals(relation.GetValue(owner), instance))
                        {
                            relation.SetValue(owner, null);
                            EntityHelper.Save(owner);
                        }
                    }
                }
            }
        }
    }
}
