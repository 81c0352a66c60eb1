namespace IAM.Application.Dto.Identity.Enums
{
    public enum ClientType
    {
        /// <summary>
        /// Zero is the default for an unset value, so it stands for no client type chosen.
        /// </summary>
        Empty= 0,

        /// <summary>
        /// Server side web apps
        /// </summary>
        Web = 1,

        Spa = 2,

        Native = 3,

        /// <summary>
        /// Machine to machine communication
        /// </summary>
        Machine = 4,

        /// <summary>
        /// Device logins, like TVs
        /// </summary>
        Device = 5
    }
}
