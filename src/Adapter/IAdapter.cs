using System;
using System.Linq;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Adapter
{
    /// <summary>
    /// Extends IDisposable, so dispose an adapter once the work done through it, including any
    /// Rollback, is finished.
    /// </summary>
    public interface IAdapter : IDisposable
    {
        /// <summary>
        /// 向存储层插入一条数据
        /// </summary>
        /// <param name="Object">容器对象,该对象必须实现IEntity接口</param>
        object Insert(IEntity Object);

        /// <summary>
        /// 保存一个在数据层已经存在的对象
        /// </summary>
        /// <param name="Object">容器接口,该对象必须实现IEntity接口</param>
        object Save(IEntity Object);

        /// <summary>
        /// 删除一个对象
        /// </summary>
        /// <param name="entity">需要删除的容器类对象</param>
        /// <returns>是否正常</returns>
        int Delete(IEntity entity);

        /// <summary>
        /// 将容器对象锁定在泳道中
        /// </summary>
        void Lock(IEntity entity);

        /// <summary>
        /// 从后台重新初始化对象中的属性
        /// </summary>
        void Refresh(IEntity instance);

        /// <summary>
        /// 建立一个查询对象的IQueryable对象
        /// </summary>
        IQueryable Query(Type t, bool cacheable);

        /// <summary>
        /// Takes and returns object, so callers should use the returned value rather than assume
        /// the argument was changed in place.
        /// </summary>
        object Initialize(object instance);

        /// <summary>
        /// 测试对象是否是持久化的
        /// </summary>
        /// <param name="t">可能为持久化的对象</param>
        /// <returns>是否为持久化对象</returns>
        bool IsPersistent(Type t);

        /// <summary>
        /// 加载一个持久化的对象
        /// </summary>
        /// <param name="returnType">指定的加载类型</param>
        /// <param name="Identifier">需要加载的对象标识</param>
        /// <returns>加载后的对象</returns>
        IEntity Load( Type returnType, object Identifier);

        /// <summary>
        /// 回退在当前泳道中发生的事务
        /// </summary>
        void Rollback();

        /// <summary>
        /// 通知刷新缓存中所有的内容
        /// </summary>
        void Flush();

        /// <summary>
        /// 获取实体类型转换为存储器类型后的类型
        /// </summary>
        /// <param name="entityType">实体类型</param>
        /// <returns>存储器类型</returns>
        Type GetStoreType(Type entityType);

        /// <summary>
        /// 泳道是否保持
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// 懒惰初始化开关
        /// </summary>
        bool IsEager { get; set; }
    }
}
