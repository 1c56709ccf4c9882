using CALRIBEX.TELRARA.API.Response;

namespace CALRIBEX.TELRARA.API
{
    public static class APIWriter
    {
        /// <summary>
        /// Writes the instance as the response body with the client's permissions applied.
        /// </summary>
        public static void WriteObject(IAPIResponse response, object instance)
        {
            response.WriteObject(instance, true);
        }
    }
}
