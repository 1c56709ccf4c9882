/*
 * Module for mailing lists that depends on Messaging, which it registers first. It adds the list
 * and mailing types, the ReadMailingList package and a ReadMailingList process with argument 60,
 * and the mailing claim. Validation refuses a model with no entity class derived from the list
 * type.
 */
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Communication.Email;
using CALRIBEX.TELRARA.Model.Communication.Email.Claim;
using CALRIBEX.TELRARA.Model.Communication.Email.Package;

namespace CALRIBEX.TELRARA.Module
{
	public class MailingList: Model.Module
	{
		protected override void Initialize()
		{
			RegisterModule<Messaging>();

			// The full namespace is needed because inside this class the bare name MailingList
			// means the module itself.
			RegisterType<Model.Communication.Email.MailingList>();
			RegisterType<Mailing>();

			RegisterPackage<ReadMailingList>();
        	RegisterProcess<ReadMailingList>(60);

        	RegisterClaim<MailingClaim>();
		}

		public override void Validate(Model.Validator.ModelValidationResult result)
		{
			// The check throws before base.Validate, so base validation never runs when no
			// subclass exists.
			if (!ModelStore.HasDerivedTypes<Model.Communication.Email.MailingList>())
			{
				throw new ModuleValidationException("No MailingLists exists. Please create at least 1 entityclass that inherits from CALRIBEX.TELRARA.Model.Communication.Email.MailingList");
			}

			base.Validate(result);
		}
	}
}
