namespace CALRIBEX.TELRARA.Security
{
    /// <summary>
    /// An authentication token as the client sent it (the Authorization header or cookie), not yet
    /// resolved by a key issuer.
    /// </summary>
    public class RawToken
    {
        public RawToken(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }

        public override string ToString()
        {
            return Value;
        }
    }
}
