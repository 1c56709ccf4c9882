using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Adapter.Hibernate.HbmModel.V1
{
    // Object model of NHibernate's mapping document (urn:nhibernate-mapping-2.2) as HbmClassWriter
    // builds it. XmlSerializer writes the members in declaration order, which follows the element
    // order of nhibernate-mapping.xsd, so the written document passes NHibernate's schema check.

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    [XmlRoot("hibernate-mapping", Namespace = "urn:nhibernate-mapping-2.2", IsNullable = false)]
    public class hibernatemapping
    {
        /// <summary>
        /// The lists start empty, and XmlSerializer writes no element for an empty list.
        /// </summary>
        public hibernatemapping()
        {
            import = new List<import>();
            Items = new List<object>();
            databaseobject = new List<databaseobject>();
        }

        [XmlElement("import")]
        public List<import> import { get; set; }

        /// <summary>
        /// Classes and joined subclasses share one list and are written in the order they were
        /// added. The element name follows each item's runtime type, and any other type fails at
        /// serialization.
        /// </summary>
        [XmlElement("class", typeof(@class))]
        [XmlElement("joined-subclass", typeof(joinedsubclass))]
        public List<object> Items { get; set; }

        [XmlElement("database-object")]
        public List<databaseobject> databaseobject { get; set; }

        /// <summary>
        /// Always written, since a plain bool has no Specified companion. False leaves short class
        /// names resolvable in queries only through the import list.
        /// </summary>
        [XmlAttribute("auto-import")]
        public bool autoimport { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class import
    {
        [XmlAttribute("class")]
        public string @class { get; set; }
    }

    /// <summary>
    /// Auxiliary SQL run by SchemaExport after the tables are created.
    /// </summary>
    [XmlType("database-object", Namespace = "urn:nhibernate-mapping-2.2")]
    public class databaseobject
    {
        /// <summary>
        /// Both children exist from the start, so create and drop are written even when their text
        /// is empty.
        /// </summary>
        public databaseobject()
        {
            create = new create();
            drop = new drop();
        }

        [XmlElement("create")]
        public create create { get; set; }

        /// <summary>
        /// The schema requires a drop element after create; it stays empty, as dropping the table
        /// removes what create added to it.
        /// </summary>
        [XmlElement("drop")]
        public drop drop { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class create
    {
        [XmlText]
        public string Text { get; set; }

        /// <summary>
        /// Appends one statement on its own line; the whole text runs as one batch.
        /// </summary>
        public void AddCommand(string command)
        {
            // Text starts null, which Concat treats as empty. Two calls with "a" and "b" give
            // "a\nb\n".
            Text = String.Concat(Text, command, "\n");
        }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class drop
    {
        [XmlText]
        public string Text { get; set; }
    }

    [XmlType("class", Namespace = "urn:nhibernate-mapping-2.2")]
    public class @class : IHibernateMappingElement, IHibernateTableMapping
    {
        public @class()
        {
            Items = new List<object>();
        }

        /// <summary>
        /// Left null, no cache element is written.
        /// </summary>
        [XmlElement("cache")]
        public cacheType CacheSettings { get; set; }

        /// <summary>
        /// Item1 and Item2 follow the schema's choice groups: id first, then version or timestamp.
        /// </summary>
        [XmlElement("id", typeof(id))]
        public object Item1 { get; set; }

        [XmlElement("version", typeof(version))]
        [XmlElement("timestamp", typeof(timestamp))]
        public object Item2 { get; set; }

        /// <summary>
        /// Member mappings, written in list order under the name of each item's type.
        /// </summary>
        [XmlElement("property", typeof(property))]
        [XmlElement("many-to-one", typeof(manytoone))]
        [XmlElement("one-to-one", typeof(onetoone))]
        [XmlElement("component", typeof(component))]
        [XmlElement("any", typeof(any))]
        [XmlElement("map", typeof(map))]
        [XmlElement("set", typeof(set))]
        [XmlElement("list", typeof(list))]
        [XmlElement("bag", typeof(bag))]
        public List<object> Items { get; set; }

        [XmlAttribute("name")]
        public string name { get; set; }

        [XmlAttribute("table")]
        public string table { get; set; }
    }

    [XmlType("joined-subclass", Namespace = "urn:nhibernate-mapping-2.2")]
    public class joinedsubclass : IHibernateMappingElement, IHibernateTableMapping
    {
        public joinedsubclass()
        {
            Items = new List<object>();
        }

        /// <summary>
        /// The key column joins the subclass table to the table of the class named in extends.
        /// </summary>
        [XmlElement("key")]
        public key key { get; set; }

        [XmlElement("property", typeof(property))]
        [XmlElement("many-to-one", typeof(manytoone))]
        [XmlElement("one-to-one", typeof(onetoone))]
        [XmlElement("component", typeof(component))]
        [XmlElement("any", typeof(any))]
        [XmlElement("map", typeof(map))]
        [XmlElement("set", typeof(set))]
        [XmlElement("list", typeof(list))]
        [XmlElement("bag", typeof(bag))]
        public List<object> Items { get; set; }

        [XmlAttribute("name")]
        public string name { get; set; }

        [XmlAttribute("table")]
        public string table { get; set; }

        [XmlAttribute("extends")]
        public string extends { get; set; }
    }

    [XmlType("cache", Namespace = "urn:nhibernate-mapping-2.2")]
    public class cacheType
    {
        /// <summary>
        /// Always written; an unset value writes read-only.
        /// </summary>
        [XmlAttribute("usage")]
        public cacheTypeUsage usage { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public enum cacheTypeUsage
    {
        [XmlEnum("read-only")]
        @readonly,
        [XmlEnum("read-write")]
        readwrite
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class id
    {
        /// <summary>
        /// Id columns are written as child column elements.
        /// </summary>
        [XmlElement("column")]
        public List<column> column { get; set; }

        [XmlElement("generator")]
        public generator generator { get; set; }

        [XmlAttribute("name")]
        public string name { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class generator
    {
        [XmlAttribute("class")]
        public string @class { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class column
    {
        [XmlAttribute("name")]
        public string name { get; set; }

        [XmlAttribute("length")]
        public string length { get; set; }

        // Written only when true, so key and id columns keep their own defaults.
        [XmlAttribute("not-null"), DefaultValue(false)]
        public bool notnull { get; set; }

        /// <summary>
        /// As with not-null, unique is left out while false.
        /// </summary>
        [XmlAttribute("unique"), DefaultValue(false)]
        public bool unique { get; set; }

        [XmlAttribute("sql-type")]
        public string sqltype { get; set; }

        [XmlAttribute("index")]
        public string index { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class key
    {
        [XmlElement("column")]
        public List<column> column { get; set; }

        /// <summary>
        /// Named column1 because the class already has a member called column. Null writes no
        /// attribute.
        /// </summary>
        [XmlAttribute("column")]
        public string column1 { get; set; }

        [XmlAttribute("foreign-key")]
        public string foreignkey { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class version
    {
        [XmlAttribute("name")]
        public string name { get; set; }

        [XmlAttribute("type")]
        public string type { get; set; }

        /// <summary>
        /// No Specified flag, so generated is always written, and never when unset.
        /// </summary>
        [XmlAttribute("generated")]
        public versionGeneration generated { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public enum versionGeneration
    {
        never,
        always
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class timestamp
    {
        [XmlAttribute("name")]
        public string name { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class property
    {
        public property()
        {
            column = new List<column>();
        }

        [XmlElement("column")]
        public List<column> column { get; set; }

        [XmlAttribute("name")]
        public string name { get; set; }

        [XmlAttribute("type")]
        public string type1 { get; set; }

        [XmlAttribute("column")]
        public string column1 { get; set; }

        /// <summary>
        /// Unlike column, these have no DefaultValue, so not-null="false" and unique="false" are
        /// always written.
        /// </summary>
        [XmlAttribute("not-null")]
        public bool notnull { get; set; }

        [XmlAttribute("unique")]
        public bool unique { get; set; }

        [XmlAttribute("index")]
        public string index { get; set; }

        /// <summary>
        /// update and insert are written only when their Specified flag is true; otherwise
        /// NHibernate's defaults apply.
        /// </summary>
        [XmlAttribute("update")]
        public bool update { get; set; }

        [XmlIgnore]
        public bool updateSpecified { get; set; }

        [XmlAttribute("insert")]
        public bool insert { get; set; }

        [XmlIgnore]
        public bool insertSpecified { get; set; }

        [XmlAttribute("formula")]
        public string formula { get; set; }

        /// <summary>
        /// Always written, and never when unset.
        /// </summary>
        [XmlAttribute("generated")]
        public propertyGeneration generated { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public enum propertyGeneration
    {
        never,
        insert
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class component : IHibernateMappingElement
    {
        public component()
        {
            Items = new List<object>();
        }

        [XmlElement("parent")]
        public parent parent { get; set; }

        [XmlElement("property", typeof(property))]
        [XmlElement("many-to-one", typeof(manytoone))]
        [XmlElement("one-to-one", typeof(onetoone))]
        [XmlElement("component", typeof(component))]
        [XmlElement("any", typeof(any))]
        [XmlElement("map", typeof(map))]
        [XmlElement("set", typeof(set))]
        [XmlElement("list", typeof(list))]
        [XmlElement("bag", typeof(bag))]
        public List<object> Items { get; set; }

        [XmlAttribute("name")]
        public string name { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class parent
    {
        [XmlAttribute("name")]
        public string name { get; set; }
    }

    [XmlType("many-to-one", Namespace = "urn:nhibernate-mapping-2.2")]
    public class manytoone
    {
        [XmlAttribute("name")]
        public string name { get; set; }

        [XmlAttribute("class")]
        public string @class { get; set; }

        [XmlAttribute("column")]
        public string column1 { get; set; }

        [XmlAttribute("unique")]
        public bool unique { get; set; }

        /// <summary>
        /// cascade, fetch and lazy are written only when their Specified flags are true.
        /// </summary>
        [XmlAttribute("cascade")]
        public Cascade cascade { get; set; }

        [XmlIgnore]
        public bool cascadeSpecified { get; set; }

        [XmlAttribute("fetch")]
        public fetchMode fetch { get; set; }

        [XmlIgnore]
        public bool fetchSpecified { get; set; }

        [XmlAttribute("foreign-key")]
        public string foreignkey { get; set; }

        [XmlAttribute("lazy")]
        public laziness lazy { get; set; }

        [XmlIgnore]
        public bool lazySpecified { get; set; }
    }

    [XmlType("one-to-one", Namespace = "urn:nhibernate-mapping-2.2")]
    public class onetoone
    {
        [XmlAttribute("name")]
        public string name { get; set; }

        [XmlAttribute("class")]
        public string @class { get; set; }

        [XmlAttribute("foreign-key")]
        public string foreignkey { get; set; }

        [XmlAttribute("property-ref")]
        public string propertyref { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class any
    {
        /// <summary>
        /// Arrays rather than lists; a null array writes no elements.
        /// </summary>
        [XmlElement("meta-value")]
        public metavalue[] metavalue { get; set; }

        [XmlElement("column")]
        public column[] column { get; set; }

        [XmlAttribute("id-type")]
        public string idtype { get; set; }

        [XmlAttribute("meta-type")]
        public string metatype { get; set; }

        [XmlAttribute("name")]
        public string name { get; set; }
    }

    [XmlType("meta-value", Namespace = "urn:nhibernate-mapping-2.2")]
    public class metavalue
    {
        [XmlAttribute("value")]
        public string value { get; set; }

        [XmlAttribute("class")]
        public string @class { get; set; }
    }

    [XmlType("many-to-any", Namespace = "urn:nhibernate-mapping-2.2")]
    public class manytoany
    {
        [XmlElement("meta-value")]
        public metavalue[] metavalue { get; set; }

        [XmlElement("column")]
        public column[] column { get; set; }

        [XmlAttribute("id-type")]
        public string idtype { get; set; }

        [XmlAttribute("meta-type")]
        public string metatype { get; set; }
    }

    /// <summary>
    /// The members list, set and bag share; XmlSerializer writes them before the members of the
    /// derived class, as the schema asks (cache, key, then index and the element).
    /// </summary>
    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public abstract class collectionType
    {
        [XmlElement("cache")]
        public cacheType CacheSettings { get; set; }

        [XmlElement("key")]
        public key key { get; set; }

        [XmlAttribute("name")]
        public string name { get; set; }

        [XmlAttribute("table")]
        public string table { get; set; }

        /// <summary>
        /// Written only when lazySpecified is true.
        /// </summary>
        [XmlAttribute("lazy")]
        public bool lazy { get; set; }

        [XmlIgnore]
        public bool lazySpecified { get; set; }

        /// <summary>
        /// Always written, so an unset collection declares inverse="false".
        /// </summary>
        [XmlAttribute("inverse")]
        public bool inverse { get; set; }

        /// <summary>
        /// Written only when cascadeSpecified is true.
        /// </summary>
        [XmlAttribute("cascade")]
        public Cascade cascade { get; set; }

        [XmlIgnore]
        public bool cascadeSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class list : collectionType
    {
        /// <summary>
        /// The index element comes before the element choice, as the schema orders them.
        /// </summary>
        [XmlElement("index")]
        public index index { get; set; }

        [XmlElement("element", typeof(element))]
        [XmlElement("one-to-many", typeof(onetomany))]
        [XmlElement("many-to-many", typeof(manytomany))]
        [XmlElement("composite-element", typeof(compositeelement))]
        [XmlElement("many-to-any", typeof(manytoany))]
        public object Item1 { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class set : collectionType
    {
        [XmlElement("element", typeof(element))]
        [XmlElement("one-to-many", typeof(onetomany))]
        [XmlElement("many-to-many", typeof(manytomany))]
        [XmlElement("composite-element", typeof(compositeelement))]
        [XmlElement("many-to-any", typeof(manytoany))]
        public object Item1 { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class bag : collectionType
    {
        [XmlElement("element", typeof(element))]
        [XmlElement("one-to-many", typeof(onetomany))]
        [XmlElement("many-to-many", typeof(manytomany))]
        [XmlElement("composite-element", typeof(compositeelement))]
        [XmlElement("many-to-any", typeof(manytoany))]
        public object Item1 { get; set; }
    }

    /// <summary>
    /// map does not derive from collectionType, so it has no cache, lazy, inverse or cascade.
    /// </summary>
    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class map
    {
        [XmlElement("key")]
        public key key { get; set; }

        /// <summary>
        /// Item1 is the map key (index or index-many-to-many), and Item2 is the value (element or
        /// many-to-many).
        /// </summary>
        [XmlElement("index", typeof(index))]
        [XmlElement("index-many-to-many", typeof(indexmanytomany))]
        public object Item1 { get; set; }

        [XmlElement("element", typeof(element))]
        [XmlElement("many-to-many", typeof(manytomany))]
        public object Item2 { get; set; }

        [XmlAttribute("name")]
        public string name { get; set; }

        [XmlAttribute("table")]
        public string table { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class index
    {
        [XmlAttribute("column")]
        public string column1 { get; set; }

        [XmlAttribute("type")]
        public string type { get; set; }
    }

    [XmlType("index-many-to-many", Namespace = "urn:nhibernate-mapping-2.2")]
    public class indexmanytomany
    {
        [XmlAttribute("class")]
        public string @class { get; set; }

        [XmlAttribute("column")]
        public string column1 { get; set; }
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public class element
    {
        [XmlElement("column")]
        public column[] column { get; set; }

        [XmlAttribute("column")]
        public string column1 { get; set; }

        [XmlAttribute("type")]
        public string type { get; set; }

        [XmlAttribute("length")]
        public string length { get; set; }
    }

    [XmlType("composite-element", Namespace = "urn:nhibernate-mapping-2.2")]
    public class compositeelement : IHibernateMappingElement
    {
        public compositeelement()
        {
            Items = new List<object>();
        }

        [XmlElement("property", typeof(property))]
        [XmlElement("many-to-one", typeof(manytoone))]
        [XmlElement("any", typeof(any))]
        public List<object> Items { get; set; }

        [XmlAttribute("class")]
        public string @class { get; set; }
    }

    [XmlType("one-to-many", Namespace = "urn:nhibernate-mapping-2.2")]
    public class onetomany
    {
        [XmlAttribute("class")]
        public string @class { get; set; }

        /// <summary>
        /// Written only when notfoundSpecified is true. ignore is the only value offered here.
        /// </summary>
        [XmlAttribute("not-found")]
        public notFoundMode notfound { get; set; }

        [XmlIgnore]
        public bool notfoundSpecified { get; set; }
    }

    [XmlType("many-to-many", Namespace = "urn:nhibernate-mapping-2.2")]
    public class manytomany
    {
        [XmlElement("column")]
        public column[] column { get; set; }

        [XmlAttribute("class")]
        public string @class { get; set; }

        [XmlAttribute("column")]
        public string column1 { get; set; }

        [XmlAttribute("not-found")]
        public notFoundMode notfound { get; set; }

        [XmlIgnore]
        public bool notfoundSpecified { get; set; }

        /// <summary>
        /// Written only when lazySpecified is true. This enum omits no-proxy.
        /// </summary>
        [XmlAttribute("lazy")]
        public restrictedLaziness lazy { get; set; }

        [XmlIgnore]
        public bool lazySpecified { get; set; }

        [XmlAttribute("foreign-key")]
        public string foreignkey { get; set; }
    }

    /// <summary>
    /// The verbatim prefix escapes the keyword, and XmlEnum supplies the schema spelling.
    /// </summary>
    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public enum laziness
    {
        [XmlEnum("false")]
        @false,
        [XmlEnum("proxy")]
        proxy,
        [XmlEnum("no-proxy")]
        noproxy
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public enum restrictedLaziness
    {
        [XmlEnum("false")]
        @false,
        [XmlEnum("proxy")]
        proxy
    }

    /// <summary>
    /// Member names match the schema values, so no XmlEnum is needed.
    /// </summary>
    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public enum fetchMode
    {
        select,
        join
    }

    [XmlType(Namespace = "urn:nhibernate-mapping-2.2")]
    public enum notFoundMode
    {
        ignore
    }
}
