/*
 * Choice of SHA-256 or SHA-512 hashing; Sha256 is the default value.
 */
namespace IAM.Shared.Enums;

public enum HashType
{
  Sha256,
  Sha512
}
