namespace CALRIBEX.TELRARA.Security.Claim
{
    /// <summary>
    /// A claim on instances of T. Validate decides whether it holds for a pointer (by default it
    /// always does); Set configures what it denies or allows.
    /// </summary>
    public abstract class Claim<T> : IClaim
    {
        public virtual bool Validate(IContentPointer pointer)
        {
            return true;
        }

        protected abstract void Set(IContentPointer pointer, EnvironmentPermissionConfigurator<T> profile);

        public bool CanApply(IContentPointer pointer)
        {
            return pointer != null && pointer.GetWorkingObject() is T && Validate(pointer);
        }

        public void Apply(IContentPointer pointer, EnvironmentPermission permission)
        {
            Set(pointer, new EnvironmentPermissionConfigurator<T>(permission));
        }
    }
}
