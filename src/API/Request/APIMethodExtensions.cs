using System;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.API.Request
{
    public static class APIMethodExtensions
    {
        /// <summary>
        /// Builds a comma-separated list, e.g. Get|Post gives "GET,POST"; returns null when no
        /// flag is set.
        /// </summary>
        public static string GetHttpMethods(this APIMethod sender)
        {
            List<string> methods = new List<string>();
            
            foreach (object val in Enum.GetValues(typeof (APIMethod)))
            {
                APIMethod method = (APIMethod)val;
                // Every enum value that HasFlag reports is included, so a zero-valued member would
                // match any input and add a null entry.
                if (sender.HasFlag(method))
                {
                    string mtd = method.GetHttpMethod();
                    methods.Add(mtd);
                }
            }

            string methodString = null;
            foreach (string method in methods)
            {
                if (string.IsNullOrEmpty(methodString))
                    methodString = method;
                else
                    methodString += "," + method;
            }


            return methodString;
        }

        /// <summary>
        /// Each method maps to its HTTP verb; combined flags or unknown
        /// values give null.
        /// </summary>
        public static string GetHttpMethod(this APIMethod sender)
        {
            switch (sender)
            {
                case APIMethod.Delete:
                    return "DELETE";
                case APIMethod.Get:
                    return "GET";
                case APIMethod.Post:
                    return "POST";
                case APIMethod.Options:
                    return "OPTIONS";
                case APIMethod.Put:
                    return "PUT";
                case APIMethod.Patch:
                    return "PATCH";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Put and Patch both need Update permission; Options and anything unlisted need none.
        /// </summary>
        public static AuthorizationLevel GetAuthorizationLevel(this APIMethod sender)
        {
            switch (sender)
            {
                case APIMethod.Get:
                    return AuthorizationLevel.Select;
                case APIMethod.Post:
                    return AuthorizationLevel.Insert;
                case APIMethod.Put:
                    return AuthorizationLevel.Update;
                case APIMethod.Patch:
                    return AuthorizationLevel.Update;
                case APIMethod.Delete:
                    return AuthorizationLevel.Delete;
            }

            return AuthorizationLevel.None;
        }

        /// <summary>
        /// POST, PUT and PATCH write the entity they address.
        /// </summary>
        public static bool IsSavingMethod(this APIMethod sender)
        {
            return sender == APIMethod.Post || sender == APIMethod.Put || sender == APIMethod.Patch;
        }
    }
}
