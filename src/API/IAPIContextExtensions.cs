using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.API.Response;
using CALRIBEX.TELRARA.API.Serializer;
using CALRIBEX.TELRARA.Cache;
using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.Mapping;

namespace CALRIBEX.TELRARA.API {
	public static class IAPIContextExtensions {

        /// <summary>
        /// Reads the request body as T. It throws InvalidCastException if the reader returns
        /// another type.
        /// </summary>
        public static T Read<T>(this IAPIRequest request) {
            return (T)request.Read(typeof(T));
        }

        /**
         * Call this to write an instance as a response. The Exposition mechanism is applied here, meaning that 
         * multiple renditions of the instance might be build for the response based on the security permissions of 
         * the client.
         */
        public static void WriteObject(this IAPIResponse response, object instance) {
            response.WriteObject(instance, true);
        }
	}
}
