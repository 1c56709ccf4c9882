using System;
using CALRIBEX.TELRARA.Security.Claim;
using System.Linq.Expressions;
using CALRIBEX.TELRARA.Module;

namespace CALRIBEX.TELRARA.Model.CMS
{
    /// <summary>
    /// Decides per message which actions and fields the current user may use, based on loaded
    /// modules, whether the message is stored, and its status.
    /// </summary>
    public class SiteMessageClaim : Claim<SiteMessage>
    {
        protected override void Set(IContentPointer pointer, Security.EnvironmentPermissionConfigurator<SiteMessage> profile)
        {
            if (!ModelStore.IsModuleLoaded<Messaging>())
            {
                profile.DenyMethod(i => i.SendReply(String.Empty));
            }

            if (!ModelStore.IsModuleLoaded<FAQ>())
            {
                profile.DenyMethod(i => i.AddToFAQ());
            }

            // An unsaved message has no status yet, so it cannot be replied to, edited as a reply
            // or moved to the FAQ.
            if (!pointer.IsStored)
            {
                profile.DenyMethod(i => i.AddToFAQ());
                profile.Deny(Security.AuthorizationLevel.Update, i => i.Reply);
                profile.DenyMethod(i => i.SendReply(String.Empty));
            }
            else
            {
                SiteMessage stored = EntityStore.Load<SiteMessage>(pointer.Identifier);
                // Statuses other than New and Replied add no restriction here; only the module
                // checks above apply.
                switch (stored.Status)
                {
                    case SiteMessageStatus.New:
                        profile.DenyMethod(i => i.AddToFAQ());
                        profile.Deny(Security.AuthorizationLevel.Update, i => i.Reply);
                        break;
                    // A replied message can still be added to the FAQ but cannot be replied to
                    // again.
                    case SiteMessageStatus.Replied:
                        profile.DenyMethod(i => i.SendReply(String.Empty));
                        break;
                }
            }
        }
    }
}
