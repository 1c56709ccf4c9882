/*
 * Registers the Poll entity, fully qualified because this module is also named Poll.
 */
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Poll;

namespace CALRIBEX.TELRARA.Module
{
	public class Poll : Model.Module
	{
		protected override void Initialize()
		{
			RegisterType<Model.Poll.Poll>();
		}
	}
}
