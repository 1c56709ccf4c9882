/*
 * Registers the EntityHistory entity type together with its access claim.
 */
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Module
{
	public class EntityHistoryModule: Model.Module
	{
        protected override void Initialize()
        {
            RegisterType<EntityHistory>();
            RegisterClaim<EntityHistoryClaim>();
        }
	}
}
