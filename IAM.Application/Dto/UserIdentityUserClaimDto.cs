/*
 * Carries one claim of a user as a type and value pair, keyed by a typed UserId and mapped through
 * BaseDto.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using Microsoft.AspNetCore.Identity;

namespace IAM.Application.Dto;

/// <inheritdoc />
public class UserIdentityUserClaimDto : BaseDto<UserIdentityUserClaimDto, UserIdentityUserClaim>
{
    public string Id { get; set; }
    public UserId UserId { get; set; }
    public string ClaimType { get; set; }
    public string ClaimValue { get; set; }
}
