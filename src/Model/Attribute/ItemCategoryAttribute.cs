namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Category of a class or property.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Property)]
    public class ItemCategoryAttribute : MappingAttribute
    {
        /// <summary>
        /// Name of the category.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Unlike other attributes here, Name also has a public setter and can be changed after
        /// construction.
        /// </summary>
        public ItemCategoryAttribute(string name)
        {
            // The name is stored as given; null is not rejected.
            Name = name;
        }
    }
}
