namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// How a persisted entity is placed in its class hierarchy.
    /// </summary>
    public enum PersistMode
    {
        /// <summary>
        /// Mapped as a joined subclass of the nearest persisted base type.
        /// </summary>
        Default,
        /// <summary>
        /// Mapped as the root of its own hierarchy.
        /// </summary>
        RootClass,
        /// <summary>
        /// Same as RootClass.
        /// </summary>
        SuperClass = RootClass
    }
}
