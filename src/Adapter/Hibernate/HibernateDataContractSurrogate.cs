using System;
using System.Collections.ObjectModel;
using System.Collections;
using System.Reflection;
using System.CodeDom;
using System.Runtime.Serialization;
using NHibernate.Proxy.DynamicProxy;
using NHibernate.Collection;
using NHibernate.Proxy;
using CALRIBEX.TELRARA;
using CALRIBEX.TELRARA.Mapping;

namespace CALRIBEX.TELRARA.Adapter.Hibernate
{
    /// <summary>
    /// Represents the serializer class used by TELRARA in order to serialize
    /// objects which are being NHibernate enhanced.
    /// </summary>
    public class HibernateDataContractSurrogate : IDataContractSurrogate
    {
        #region IDataContractSurrogate Members

        /// <summary>
        /// Proxies are serialized as their entity type and persistent collections as a standard
        /// interface, so a receiver without NHibernate can read them.
        /// </summary>
        public System.Type GetDataContractType(System.Type type)
        {
            if ( typeof ( INHibernateProxy ).IsAssignableFrom( type ) )
            {
                type = type.BaseType;
            }

            if ( typeof ( IPersistentCollection ).IsAssignableFrom( type ) )
            {
                //We must serialize persistent collection as known interface so
                //receiver will be able to process list in any case
                foreach ( Type t in type.GetInterfaces() )
                {
                    // The first generic interface wins; a non-generic interface is only used until
                    // a generic one is found.
                    if ( t.IsGenericType )
                    {
                        //This is a map or a list so we can use this type for serialization
                        type = t;
                        break;
                    }
                    else
                    {
                        //May be an IList which is no generic type
                        if ( !t.Equals( typeof ( IPersistentCollection ) ) )
                        {
                            type = t;
                        }
                    }
                }
            }

            return type;
        }

        public object GetObjectToSerialize(object obj, System.Type targetType)
        {
            return obj;
        }

        public object GetDeserializedObject(object obj, System.Type targetType)
        {
            return obj;
        }

        public object GetCustomDataToExport(System.Reflection.MemberInfo memberInfo, System.Type dataContractType)
        {
            return null;
        }

        public object GetCustomDataToExport(System.Type clrType, System.Type dataContractType)
        {
            return null;
        }

        public void GetKnownCustomDataTypes(System.Collections.ObjectModel.Collection<System.Type> customDataTypes)
        {
        }

        public System.Type GetReferencedTypeOnImport(string typeName, string typeNamespace, object customData)
        {
            return null;
        }

        public CodeTypeDeclaration ProcessImportedType(CodeTypeDeclaration typeDeclaration, CodeCompileUnit compileUnit)
        {
            return typeDeclaration;
        }

        #endregion
    }
}
