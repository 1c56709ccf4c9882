using System;
using System.Xml.Serialization;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// XmlEnum names give the written form in the urn:nhibernate-mapping-2.2 namespace, e.g.
    /// AllDeleteOrphan is written as "all-delete-orphan". The values are bits, so All and
    /// AllDeleteOrphan hold the styles they include (CascadeExtensions.IsSet).
    /// </summary>
    [XmlType(Namespace="urn:nhibernate-mapping-2.2")]
    [Serializable]
    public enum Cascade
    {
        [XmlEnum("all")]
        All = SaveUpdate | Delete,
        [XmlEnum("all-delete-orphan")]
        AllDeleteOrphan = All | DeleteOrphan,
        [XmlEnum("none")]
        None = 0,
        [XmlEnum("save-update")]
        SaveUpdate = 1,
        [XmlEnum("delete")]
        Delete = 2,
        [XmlEnum("delete-orphan")]
        DeleteOrphan = 4
    }
}
