using System;
using System.Linq;
using System.Linq.Expressions;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Resources;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Represents the basic data that persists in all persisted entities.
    /// </summary>
    [PersistedEntity]
    [ModuleItem("Module_Administration", SubModuleName="InsertPath_Application")]
    [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](3,25)")]
    [AvailablePermission(Security.AuthorizationLevel.Select)]
    public class EntityHistory : StorableObject
    {
        /// <summary>
        /// Retrieves all changes made to the entity.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static IQueryable<EntityHistory> GetChanges(IEntity entity)
        {
           return EntityStore.Query<EntityHistory>().
                    Where(i => i.Identifier == entity.ID);
        }

        /// <summary>
        /// Retrieves all changes made to the entity at the specified path.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static IQueryable<EntityHistory> GetChanges(IEntity entity, string path)
        {
            return EntityStore.Query<EntityHistory>().
                    Where(i => i.Identifier == entity.ID
                        && i.Path == path);
        }
        /// <summary>
        /// Retrieve all changes made to the entity at the specified property expression.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static IQueryable<EntityHistory> GetChanges<T>(T entity, System.Linq.Expressions.Expression<Func<T, object>> expression)
            where T : IEntity
        {
            // Turns an expression such as x => x.Name into the path "Name", the same form
            // LogChange stores.
            var path = GetPath(expression);
            return GetChanges(entity, path);
        }
        /// <summary>
        /// Retrieves all changes made by the specifed user.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public static IQueryable<EntityHistory> GetChangesByUser(Security.Principal.IUser user)
        {
            return EntityStore.Query<EntityHistory>().
                    Where(i => i.AccountName == user.UserName);
        }

        /// <summary>
        /// Strips the conversion that boxes value-type properties to object, then keeps the text
        /// after the first dot. For example x.Address.City gives "Address.City".
        /// </summary>
        private static string GetPath(System.Linq.Expressions.Expression expr)
        {
            if (expr is UnaryExpression)
                expr = (expr as UnaryExpression).Operand;

            if (expr is MemberExpression || expr is ParameterExpression)
            {
                var str = expr.ToString();

                var index = str.IndexOf('.');

                return str.Substring(index + 1);
            }
            if (expr is LambdaExpression)
                return GetPath((expr as LambdaExpression).Body);

            // Only lambdas over member or parameter access are supported. Method calls or other
            // expressions end up here.
            throw new Exception("This expression cannot be evaluated. Cannot determine property location.");
        }

        /// <summary>
        /// Logs a change event to the Model.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="propertyPath"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        public static void LogChange(IEntity entity, string propertyPath, object oldValue, object newValue)
        {
            // History rows are never logged about themselves. Without this check, saving a history
            // row could log another row and recurse.
            if (entity is EntityHistory)
                return;

            // Nothing is written when the history type is not persisted or the entity is null.
            if (IsEnabled && entity != null)
            {
                var changeLog = new EntityHistory();
                changeLog.ChangedDate = DateTime.Now;
                changeLog.Identifier = entity.ID;

                // Changes made without a signed-in user are saved with a null AccountName.
                if (Application.IsUserSignedIn)
                {
                    changeLog.AccountName = Application.User.UserName;
                }

                changeLog.Path = propertyPath;
                changeLog.Type = EntityHistoryType.Change;
                // Old and new values are stored as ToString text, so a null value stays null
                // rather than becoming an empty string.
                if (oldValue != null)
                    changeLog.OldValue = oldValue.ToString();
                if (newValue != null)
                    changeLog.NewValue = newValue.ToString();

                EntityHelper.Save(changeLog);
            }
        }

        /// <summary>
        /// Logs a create event to the Model.
        /// </summary>
        /// <param name="entity"></param>
        public static void LogCreate(IEntity entity)
        {
            if (entity is EntityHistory)
                return;

            if (IsEnabled && entity != null)
            {
                var changeLog = new EntityHistory();
                changeLog.ChangedDate = DateTime.Now;
                changeLog.Identifier = entity.ID;

                if (Application.IsUserSignedIn)
                {
                    changeLog.AccountName = Application.User.UserName;
                }

                changeLog.Type = EntityHistoryType.Create;
                // The create row keeps the entity's display text as its NewValue.
                changeLog.NewValue = entity.ToString();

                EntityHelper.Save(changeLog);
            }
        }

        /// <summary>
        /// Logs a custom event to the Model.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="description"></param>
        public static void LogCustom(IEntity entity, string description)
        {
            if (entity is EntityHistory)
                return;

            // Unlike the other log methods, this one accepts a null entity. The row then keeps an
            // empty Identifier, and Entity on it returns null.
            if (IsEnabled)
            {
                var changeLog = new EntityHistory();
                changeLog.ChangedDate = DateTime.Now;

                if (entity != null)
                    changeLog.Identifier = entity.ID;

                if (Application.IsUserSignedIn)
                {
                    changeLog.AccountName = Application.User.UserName;
                }

                changeLog.Type = EntityHistoryType.Custom;
                changeLog.Description = description;

                EntityHelper.Save(changeLog);
            }
        }

        /// <summary>
        /// Logs a delete event to the Model.
        /// </summary>
        /// <param name="entity"></param>
        public static void LogDelete(IEntity entity)
        {
            if (entity is EntityHistory)
                return;

            if (IsEnabled && entity != null)
            {
                var changeLog = new EntityHistory();
                changeLog.ChangedDate = DateTime.Now;
                changeLog.Identifier = entity.ID;

                if (Application.IsUserSignedIn)
                {
                    changeLog.AccountName = Application.User.UserName;
                }

                changeLog.Type = EntityHistoryType.Delete;
                // The delete row keeps the display text in OldValue, because the entity itself can
                // no longer be loaded later.
                changeLog.OldValue = entity.ToString();

                EntityHelper.Save(changeLog);
            }
        }

        /// <summary>
        /// The name of the user who submitted the change to the entity.
        /// </summary>
        [PersistedState]
        [AvailablePermission(Security.AuthorizationLevel.Select)]
        public virtual string AccountName { get; set; }

        /// <summary>
        /// The date and time when the change occured.
        /// </summary>
        /// <remarks>
        /// All dates are computed server side only and do not take into consideration timezones serverside. 
        /// As such, dates are automatically converted to the current culture specified for the display 
        /// based on the culture settings on the server where this code is executed. If you are concerned about
        /// Date/Time display issues due to timezones, you should do date/time conversions in the View.
        /// </remarks>
        [PersistedState]
        [AvailablePermission(Security.AuthorizationLevel.Select)]
        [DefaultSortValue(Mode=OrderByMode.Descending)]
        public virtual DateTime? ChangedDate { get; set; }

        /// <summary>
        /// The comments associated with the change.
        /// </summary>
        /// <remarks>
        /// This value will only be populated for custom history comments, not for delete or insert events.
        /// </remarks>
        [PersistedProperty(Length = 8000)]
        [AvailablePermission(Security.AuthorizationLevel.Select)]
        public virtual string Description { get; set; }

        /// <summary>
        /// The Entity where the change occured.
        /// </summary>
        /// <remarks>
        /// This value will only point to entities that still exists thus changes for deleted entities
        /// will not have a value here. 
        /// </remarks>
        [DynamicEnumerator]
        [AvailablePermission(Security.AuthorizationLevel.Select)]
        public virtual IEntity Entity
        {
            get
            {
                // An empty Identifier marks a custom entry with no entity.
                if (Identifier == Guid.Empty)
                {
                    return null;
                }

                try
                {
                    // Loads on every read, and a deleted entity comes back as null instead of
                    // throwing.
                    return EntityStore.Load(Identifier);
                }

                catch (ObjectNotFoundException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The primary key identifier of the Entity this change was applied to.
        /// </summary>
        [PersistedState]
        [AvailablePermission(Security.AuthorizationLevel.None)]
        public virtual Guid Identifier { get; set; }

        /// <summary>
        /// Returns if this Model supports this well-known type to be persisted.
        /// </summary>
        public static bool IsEnabled
        {
            // Logging is active only when the store persists EntityHistory; each Log method checks
            // this first.
            get
            {
                return EntityStore.IsPersistent<EntityHistory>();
            }
        }

        /// <summary>
        /// The new value of the change. (For changes Only)
        /// </summary>
        /// <remarks>
        /// This value will only be populated for change changes.
        /// </remarks>
        [PersistedProperty(Length = 8000)]
        [AvailablePermission(Security.AuthorizationLevel.Select)]
       public virtual string NewValue { get; set; }

        /// <summary>
        /// The previous value of the property. (For changes only)
        /// </summary>
        /// <remarks>
        /// This value will only be populated for change changes.
        /// </remarks>
        [PersistedProperty(Length = 8000)]
        [AvailablePermission(Security.AuthorizationLevel.Select)]
        public virtual string OldValue { get; set; }

        /// <summary>
        /// The database path where the change occured. (For changes Only)
        /// </summary>
        /// <remarks>
        /// This value will only be populated for change changes.
        /// </remarks>
        [PersistedState]
        [AvailablePermission(Security.AuthorizationLevel.Select)]
        public virtual string Path { get; set; }

        /// <summary>
        /// A type of history that probably including [create, change, delete, or custom].
        /// </summary>
        [PersistedState]
        [AvailablePermission(Security.AuthorizationLevel.Select)]
        public virtual EntityHistoryType Type { get; set; }

        /// <summary>
        /// Each kind of entry uses its own resource format. Unknown types give an empty string.
        /// </summary>
        public override string ToString()
        {
            switch (this.Type)
            {
                case EntityHistoryType.Change:
                    return string.Format(Message.EntityHistory_ChangeToString, 
                        ChangedDate, 
                        AccountName,
                        Path,
                        OldValue,
                        NewValue);

                case EntityHistoryType.Create:
                    return string.Format(Message.EntityHistory_CreateToString, ChangedDate, AccountName);
                
                case EntityHistoryType.Custom:
                    return string.Format(Message.EntityHistory_CustomToString, ChangedDate, AccountName, Description);

                case EntityHistoryType.Delete:
                    return string.Format(Message.EntityHistory_DeleteToString, ChangedDate, AccountName);

                default:
                    return string.Empty;
            }
        }
    }
}
