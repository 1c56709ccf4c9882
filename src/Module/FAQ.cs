/*
 * Registers only the FAQItem type, with no claims, processes or validation.
 */
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.CMS;

namespace CALRIBEX.TELRARA.Module
{
    public class FAQ : Model.Module
    {
        protected override void Initialize()
        {
            // FAQ Extra
            RegisterType<FAQItem>();

        }
    }
}
