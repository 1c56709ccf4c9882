using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Security.Claim;
using System;

namespace CALRIBEX.TELRARA.Model.Communication.Email.Claim
{
    public class MailingClaim : CALRIBEX.TELRARA.Security.Claim.Claim<Mailing>
    {
        public override bool Validate(IContentPointer pointer)
        {
            // A stored mailing satisfies the claim only once its SentDateTime is in the past and
            // it is not cancelled; other pointers fall back to the base check.
            if (pointer.IsStored)
            {
                var mailing = EntityStore.Load<Mailing>(pointer.Identifier);
                return mailing.SentDateTime < DateTime.Now && mailing.MailingState != MailingState.Cancelled;
            }
            return base.Validate(pointer);
        }

        protected override void Set(IContentPointer pointer, EnvironmentPermissionConfigurator<Mailing> profile)
        {
            // Holders of this claim may not call Cancel.
            profile.DenyMethod(i => i.Cancel());
        }
    }
}
