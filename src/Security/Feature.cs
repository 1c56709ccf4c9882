namespace CALRIBEX.TELRARA.Security {

    public class Feature {

        /// <summary>
        /// The constant's value is sent as the feature identifier, so renaming the constant is
        /// harmless but changing its string is not.
        /// </summary>
        public const string EXPORT = "EXPORT";
        public const string VIEW_QRCODE = "QRCODE";
    }
    
}
