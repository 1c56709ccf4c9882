namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// SQL Server error numbers the storage adapter turns into framework exceptions.
    /// </summary>
    public enum SqlExceptionTypes
    {
        /// <summary>
        /// "Invalid object name": a table is missing.
        /// </summary>
        TableNotFoundViolation = 208,
        /// <summary>
        /// A statement conflicted with a foreign key constraint.
        /// </summary>
        ForeignKeyContraintViolation = 547,
        /// <summary>
        /// "There is already an object named ... in the database".
        /// </summary>
        ObjectCreationViolation = 2714
    }
}
