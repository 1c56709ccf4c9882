/*
 * Registers the script and plan data types and the plannable extensions, and pulls in Tasks and
 * Messaging. Validation demands that at least one entity implement IPlannable.
 */
#region

using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Planning;
using CALRIBEX.TELRARA.Model.Validator;

#endregion

namespace CALRIBEX.TELRARA.Module
{
	public class Planning : Model.Module
	{
		protected override void Initialize()
		{
			RegisterType<Script>();
			RegisterType<ScriptItemHeader>();
			RegisterType<GeneralScriptItem>();
			RegisterType<PlanData>();

            RegisterVirtualEntity(typeof(IPlannableExtensions));

            RegisterModule<Tasks>();
            RegisterModule<Messaging>();
		}

		public override void Validate(ModelValidationResult result)
		{
			// Unlike MailingList, this override never calls base.Validate.
			if(!ModelStore.IsImplemented<IPlannable>())
			{
				throw new ModuleValidationException("No entity is defined as IPlannable. Please decorate at least 1 entitytype with the interface IPlannable");
			}
		}
	}
}
