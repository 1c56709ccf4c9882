using CALRIBEX.TELRARA.Adapter.Hibernate.HbmModel;
using CALRIBEX.TELRARA.Adapter.Hibernate.HbmModel.V1;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model.Attribute;
using NHibernate.Dialect;
using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace CALRIBEX.TELRARA.Adapter.Hibernate
{
    internal partial class HbmClassWriter
    {
        private bool? _isMySqlDialect;

        /// <summary>
        /// Routes one storable item to the mapping of its kind. The identifier (mapped by
        /// SetPrimaryKey) and the entity version (set on the class by SetEntityVersion) give null,
        /// so the caller adds nothing for them. The entity a relation points at is mapped first.
        /// </summary>
        private object GetValueItem(Mapping.Class entity, IHibernateMappingElement element, ValueItem item, string prefix)
        {
            if (item is IdentifierProperty)
            {
                return null;
            }
            if (item.PersistInformation is PersistedEntityVersionAttribute)
            {
                SetEntityVersion(element, item);
                return null;
            }
            if (item is IRelatedMapping && !item.ContentType.IsPrimary())
            {
                Mapping.Class target = (item as IRelatedMapping).Mapping;
                if (target.IsEntityType && target.IsPersistent && !target.IsStatic)
                {
                    EnsurePersistent(target.ContentType);
                }
            }
            if (item is RelatedDictionary)
            {
                return GetDictionaryMapping(entity, element, item as RelatedDictionary);
            }
            if (item is RelatedCollectionBase)
            {
                return GetCollectionMapping(entity, element, item as RelatedCollectionBase);
            }
            if (item is IRelatedMapping)
            {
                return GetRelatedItemMapping(entity, element, item, prefix);
            }
            if (item is Property)
            {
                return GetPropertyMapping(entity, element, item as Property, prefix);
            }
            return null;
        }

        /// <summary>
        /// True when the configuration's dialect is MySQL's (MariaDB); the SQL written for SQL
        /// Server is then replaced by its MariaDB form.
        /// </summary>
        private bool IsMySqlDialect
        {
            get
            {
                if (_isMySqlDialect == null)
                {
                    _isMySqlDialect = Dialect.GetDialect(_configuration.Properties) is MySQLDialect;
                }
                return _isMySqlDialect.Value;
            }
        }

        /// <summary>
        /// The name a class's table, key column and keys are made of: the class name, or, where a
        /// registered persistent class of another namespace has that name too (Model.CRM.Client
        /// beside Security.Client.Client), the last part of its namespace before it
        /// (Client_Client), so that each gets a table of its own.
        /// </summary>
        internal static string GetStoreName(Mapping.Class clazz)
        {
            if (!MappingStore.GetModel().Mappings.Any(m => m.IsPersistent && m.Name == clazz.Name && m.Type != clazz.Type))
            {
                return clazz.Name;
            }
            string space = clazz.Type.Namespace ?? "";
            return space.Substring(space.LastIndexOf('.') + 1) + "_" + clazz.Name;
        }

        /// <summary>
        /// Index and foreign key names are written unquoted. MariaDB reads '#' as the start of a
        /// comment and takes at most 64 characters, so there '#' becomes '$' and a longer name is
        /// cut to 55 characters plus a hash of the whole name, which keeps it unique. SQL Server
        /// takes the name as it is.
        /// </summary>
        private string GetConstraintName(string name)
        {
            if (!IsMySqlDialect)
            {
                return name;
            }
            name = name.Replace('#', '$');
            if (name.Length > 64)
            {
                using (MD5 md5 = MD5.Create())
                {
                    byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(name));
                    name = String.Format("{0}_{1}", name.Substring(0, 55), BitConverter.ToString(hash, 0, 4).Replace("-", ""));
                }
            }
            return name;
        }

        /// <summary>
        /// MariaDB form of the identity column: the column is added again as AUTO_INCREMENT with
        /// its unique index in one statement (MariaDB needs the key at once), counting from start.
        /// InnoDB clusters on the primary key only, so Clustered gives the same unique index, and
        /// the step is the server's auto_increment_increment, so a seed other than 1 is not kept.
        /// </summary>
        private static void AddMySqlIdentity(databaseobject sql, string table, string column, string dataType, int start, string indexName)
        {
            table = table.Replace("`", "``");
            column = column.Replace("`", "``");
            sql.create.AddCommand(string.Format("ALTER TABLE `{0}` DROP COLUMN `{1}`;", table, column));
            sql.create.AddCommand(string.Format("ALTER TABLE `{0}` ADD `{1}` {2} NOT NULL AUTO_INCREMENT, ADD UNIQUE INDEX `{3}` (`{1}`), AUTO_INCREMENT = {4};", table, column, dataType, indexName.Replace("`", "``"), start));
        }
    }
}
