namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a class as a persisted entity.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class PersistedEntityAttribute : PersistedStateAttribute
    {
        public PersistMode PersistMode { get; set; }

        /// <summary>
        /// Parent entity type to extend instead of the nearest persisted base type.
        /// </summary>
        public System.Type Extends { get; set; }

        public bool IsExplicit
        {
            get { return Extends != null; }
        }

        public string QueryString { get; set; }
    }
}
