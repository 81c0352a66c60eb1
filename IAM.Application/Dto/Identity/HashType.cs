namespace IAM.Application.Dto.Identity
{
    /// <summary>
    /// Values are implicit, so Sha256 is 0 and also the default.
    /// </summary>
    public enum HashType
    {
        /// <summary>
        /// Generates the key based on SHA256
        /// </summary>
        Sha256,

        /// <summary>
        /// Generates the key based on SHA512
        /// </summary>
        Sha512
    }
}
