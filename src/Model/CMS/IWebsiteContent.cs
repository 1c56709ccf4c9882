/*
 * Website content contract: publish settings marked as persisted state with an insert path, plus a
 * URL returned as a string.
 */
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CRM;
using System;

namespace CALRIBEX.TELRARA.Model.CMS
{    
    public interface IWebsiteContent : IEntity, INavigatable
    {        
        [PersistedState()]
        [InsertPath()]
        ItemPublishSettings PublishSettings { get; set; }

        String GetUrlString();        
    }
}
