/*
 * Serialization and description metadata for how a token was saved.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace IAM.Application.Dto.Identity.Enums
{
    public enum SavedStatus
    {
        [Description("The token was saved outside of calling the CreateToken method."), EnumMember(Value = "WillBeSavedExplicitly")]
        WillBeSavedExplicitly,
    }
}
