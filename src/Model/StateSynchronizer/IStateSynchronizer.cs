/*
 * Exposes a single operation, Apply, which carries out the synchronization.
 */
namespace CALRIBEX.TELRARA.Model.StateSynchronizer
{
    public interface IStateSynchronizer
    {
        void Apply();
    }
}
