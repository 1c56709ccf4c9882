namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// SQL Server and MariaDB error numbers the storage adapter turns into framework exceptions.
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
        ObjectCreationViolation = 2714,
        /// <summary>
        /// MariaDB: "Table ... already exists".
        /// </summary>
        MariaDbObjectCreationViolation = 1050,
        /// <summary>
        /// MariaDB: "Table ... doesn't exist".
        /// </summary>
        MariaDbTableNotFoundViolation = 1146,
        /// <summary>
        /// MariaDB: "Cannot delete or update a parent row: a foreign key constraint fails".
        /// </summary>
        MariaDbForeignKeyParentViolation = 1451,
        /// <summary>
        /// MariaDB: "Cannot add or update a child row: a foreign key constraint fails".
        /// </summary>
        MariaDbForeignKeyChildViolation = 1452
    }
}
