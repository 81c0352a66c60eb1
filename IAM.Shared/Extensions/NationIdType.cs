/*
 * Nation ID categories; Invalid is -1, while the default, zero, has no name.
 */
namespace IAM.Shared.Extensions
{
    public enum NationIdType
    {
      Invalid = -1,
      Saudi = 1,
      NonSaudi = 2
    }
}
