using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.CRM
{
	/// <summary>
	/// Holds one persisted text setting.
	/// </summary>
	public class BlaatSettings
	{
	    [PersistedState]
	    public virtual string Jaja { get; set; }
	}
}
