namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// 数据验证模式
    /// </summary>
    public enum ValidationMode
    {
        /// <summary>
        /// 新增模式，执行插入操作前发生
        /// </summary>
        Insert,
        /// <summary>
        /// 更新模式，执行更新操作前发生
        /// </summary>
        Update,
        /// <summary>
        /// 删除模式，执行删除操作前发生
        /// </summary>
        Delete,
        /// <summary>
        /// 执行模式，执行用户自定义操作前发生
        /// </summary>
        Execute,
        /// <summary>
        /// 未知行为，无法判断操作行为
        /// </summary>
        Unknown
    }

    public interface IValidatable
    {
        /// <summary>
        /// Besides Insert, Update and Delete, the action can be Execute or Unknown, so a switch
        /// over it needs cases or a default for those.
        /// </summary>
        void Validate(ValidationMode action, ValidationContext context);
    }
}
