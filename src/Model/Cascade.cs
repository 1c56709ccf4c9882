using System;
using System.Xml.Serialization;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// XmlEnum names give the written form in the urn:nhibernate-mapping-2.2 namespace, e.g.
    /// AllDeleteOrphan is written as "all-delete-orphan".
    /// </summary>
    [XmlType(Namespace="urn:nhibernate-mapping-2.2")]
    [Serializable]
    public enum Cascade
    {
        [XmlEnum("all")]
        All,
        [XmlEnum("all-delete-orphan")]
        AllDeleteOrphan,
        [XmlEnum("none")]
        None,
        [XmlEnum("save-update")]
        SaveUpdate,
        [XmlEnum("delete")]
        Delete,
        [XmlEnum("delete-orphan")]
        DeleteOrphan
    }
}
