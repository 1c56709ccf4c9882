namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// 创建操作通知接口，当创建操作发生时会做出调用
    /// </summary>
    public interface ICRUDCreateOperationNotify
    {
        /// <summary>
        /// 发生创建操作前调用，如果抛出异常将终止创建操作
        /// </summary>
        void NotifyBeforeCreate();
        /// <summary>
        /// 发生创建操作时调用
        /// </summary>
        void NotifyCreate();
    }

    /// <summary>
    /// 更新操作通知接口，当更新、删除操作发生时会做出调用
    /// </summary>
    public interface ICRUDUpdateOperationNotify
    {
        /// <summary>
        /// 发生更新操作前调用，如果抛出异常将终止更新操作
        /// </summary>
        void NotifyBeforeUpdate();
        /// <summary>
        /// 发生更新操作时调用
        /// </summary>
        void NotifyUpdate( UpdateChangeContext context );
    }

    /// <summary>
    /// 删除操作通知接口，当删除操作发生时会做出调用
    /// </summary>
    public interface ICRUDDeleteOperationNotify
    {
        /// <summary>
        /// 发生删除操作前调用，如果抛出异常将终止删除操作
        /// </summary>
        void NotifyBeforeDelete();
        /// <summary>
        /// 发生删除操作时调用。若删除操作非硬删除而是状态为删除对象，那么会调用更新操作通知
        /// </summary>
        void NotifyDelete();
    }

    /// <summary>
    /// Notified by the persistence layer when the instance was committed or opened.
    /// </summary>
    public interface ICRUDOperationsNotify
    {
        void NotifyCommitted();
        void NotifyOpened();
    }

    /// <summary>
    /// Notified by the persistence layer after the instance was loaded.
    /// </summary>
    public interface ICRUDLoadOperationNotify
    {
        void NotifyLoad();
    }
}
