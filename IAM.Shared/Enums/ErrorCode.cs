/*
 * Numeric error codes: ModelValidation aliases ValidationError (100007), Empty is zero and the
 * default, and ServerError lies outside the 1000xx range.
 */
namespace  IAM.Shared.Enums
{
    public enum ErrorCode
    {
        Error = 100001,
        Invalid = 100002,
        Already = 100003,
        Exist = 100004,
        NotFound = 100005,
        Create = 100006,
        ValidationError = 100007,
        ModelValidation = ValidationError,
        RegisterUserClosedRegister = 100008,
        ServerError = 50000,
        Empty =  0

    }
}
