/*
 * Validates a command that adds an education entry to a user profile, with error messages built
 * from localized resource keys. The user profile and education level ids are always checked. The
 * level id must also match a stored education level. Each remaining field is checked only when
 * that stored level marks the field as required. All rules share one education level variable that
 * holds the first level found, so the database is queried until a match is found and never again
 * after that.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Enums;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;
using System;
using System.Linq;

namespace IAM.Application.Commands.UserProfiles.Validations
{
    /// <summary>
    /// Most rules here are conditional: a field's presence, length or range is enforced only when
    /// the resolved education level sets that field's option to required.
    /// </summary>
    public class AddUserProfileEducationCommandValidator : AbstractValidator<AddUserProfileEducationCommand>
    {
        /// <summary>
        /// Every message string is formatted once, here in the constructor, using the localizer.
        /// Messages are not rebuilt on each validation.
        /// </summary>
        public AddUserProfileEducationCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer, IUnitOfWork unitOfWork)
        {
            // Every rule lambda below captures this variable, so it lives as long as the validator
            // instance. Once a lookup returns a level, that level is reused by every later rule
            // and every later validation run of this instance. A null result leaves it null, so
            // the next rule queries again.
            EducationLevel educationLevel = null;

            // WithMessage sets only the message of the validator just before it, so NotNull keeps
            // the library's default message.
            RuleFor(x => x.UserProfileId)
                .NotNull()
                .NotEmpty()
                    .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]))
                .NotEqual(UserProfileId.Empty)
                    .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]));

            // The final Must check resolves the level through the unit of work and fails with the
            // invalid message when no stored level has this id. It also fills the shared variable
            // on a hit.
            RuleFor(x => x.EducationLevelId)
                .NotNull()
                .NotEmpty()
                    .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["EducationLevelId"]))
                .NotEqual(EducationLevelId.Empty)
                    .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["EducationLevelId"]))
                .Must(id => (educationLevel ??= GetEducationLevel(id, unitOfWork)) != null)
                    .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["EducationLevelId"]));

            // If the level cannot be resolved, the null-conditional access yields null, which
            // never equals Required. The conditional rules in this and the following chains are
            // then skipped, and only the Must check above reports an error. By default each When
            // applies to every validator before it in the same chain.
            RuleFor(x => x.CountryId)
                .NotNull()
                .NotEmpty()
                    .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["CountryId"]))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.Country == UiOption.Required)
                .NotEqual(CountryId.Empty)
                    .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["CountryId"]))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.Country == UiOption.Required);

            // College is limited to 3 to 50 characters, but only under the same required
            // condition. When the level does not require it, any value, including null, passes.
            RuleFor(x => x.College)
                .NotNull()
                .NotEmpty()
                    .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["College"]))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.College == UiOption.Required)
                .MinimumLength(3)
                    .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["College"], 3))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.College == UiOption.Required)
                .MaximumLength(50)
                    .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["College"], 50))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.College == UiOption.Required);

            // This chain needs two things at once: the level must require the field, and the
            // chosen educational entity must be the Other entry. There is no NotEmpty check, so an
            // empty string passes NotNull but fails MinimumLength(3) with the too-small message.
            RuleFor(x => x.EducationalEntityOther)
                .NotNull()
                    .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["EducationalEntityOther"]))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.EducationalEntityOther == UiOption.Required && x.EducationalEntityId == EducationalEntity.Other.Id)
                .MinimumLength(3)
                    .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["EducationalEntityOther"], 3))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.EducationalEntityOther == UiOption.Required && x.EducationalEntityId == EducationalEntity.Other.Id)
                .MaximumLength(50)
                    .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["EducationalEntityOther"], 50))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.EducationalEntityOther == UiOption.Required && x.EducationalEntityId == EducationalEntity.Other.Id);

            // Speciality follows the same pattern as College: required plus 3 to 50 characters,
            // all enforced only when the level requires it.
            RuleFor(x => x.Speciality)
                .NotNull()
                .NotEmpty()
                    .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Speciality"]))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.Speciality == UiOption.Required)
                .MinimumLength(3)
                    .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["Speciality"], 3))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.Speciality == UiOption.Required)
                .MaximumLength(50)
                    .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["Speciality"], 50))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.Speciality == UiOption.Required);

            // Grade is bounded to the inclusive range 0 to 100 when the level requires it.
            RuleFor(x => x.Grade)
                .NotNull()
                .NotEmpty()
                    .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Grade"]))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.Grade == UiOption.Required)
                .GreaterThanOrEqualTo(0m)
                    .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["Grade"], 0))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.Grade == UiOption.Required)
                .LessThanOrEqualTo(100m)
                    .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["Grade"], 100))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.Grade == UiOption.Required);

            // GradeOff must be at least Grade and within 0 to 100. For example, Grade 85 with
            // GradeOff 80 fails the comparison with the invalid message, while Grade 85 with
            // GradeOff 100 passes.
            RuleFor(x => x.GradeOff)
                .NotNull()
                .NotEmpty()
                    .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["GradeOff"]))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.GradeOff == UiOption.Required)
                .GreaterThanOrEqualTo(x => x.Grade)
                    .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["GradeOff"]))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.GradeOff == UiOption.Required)
                .GreaterThanOrEqualTo(0m)
                    .WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["GradeOff"], 0))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.GradeOff == UiOption.Required)
                .LessThanOrEqualTo(100m)
                    .WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["GradeOff"], 100))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.GradeOff == UiOption.Required);

            // The upper bound is the current year plus one, read when the constructor runs. It
            // stays fixed for the life of this validator instance rather than being recomputed on
            // each validation.
            RuleFor(x => x.RegisterYear)
                .NotNull()
                .NotEmpty()
                    .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["RegisterYear"]))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.RegisterYear == UiOption.Required)
                .GreaterThanOrEqualTo(1900)
                    .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["RegisterYear"]))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.RegisterYear == UiOption.Required)
                .LessThanOrEqualTo(DateTime.Now.Year + 1)
                    .WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["RegisterYear"]))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.RegisterYear == UiOption.Required);

            // GraduationYear is skipped entirely while StillStudying is true. Otherwise it must be
            // strictly greater than RegisterYear, so equal register and graduation years fail. It
            // must also lie between 1900 and the current year plus one, captured at construction
            // just like the message text.
            RuleFor(x => x.GraduationYear)
                .NotNull()
                .NotEmpty()
                    .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["GraduationYear"]))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.GraduationYear == UiOption.Required && !x.StillStudying)
                .GreaterThan(x => x.RegisterYear)
                    .WithMessage(string.Format(sharedLocalizer["{0}MustBeGreaterThan{1}"], sharedLocalizer["GraduationYear"], sharedLocalizer["RegisterYear"]))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.GraduationYear == UiOption.Required && !x.StillStudying)
                .GreaterThanOrEqualTo(1900)
                    .WithMessage(string.Format(sharedLocalizer["{0}MustBeGreaterThanOrEqual{1}"], sharedLocalizer["GraduationYear"], 1900))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.GraduationYear == UiOption.Required && !x.StillStudying)
                .LessThanOrEqualTo(DateTime.Now.Year + 1)
                    .WithMessage(string.Format(sharedLocalizer["{0}MustBeLessThanOrEqual{1}"], sharedLocalizer["GraduationYear"], DateTime.Now.Year + 1))
                    .When(x => (educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork))?.GraduationYear == UiOption.Required && !x.StillStudying);
        }

        /// <summary>
        /// This takes the first education level whose id equals the given id from the unit of
        /// work's education level set. It returns null when there is no match, which the Must check
        /// and the When conditions rely on.
        /// </summary>
        private EducationLevel GetEducationLevel(EducationLevelId id, IUnitOfWork unitOfWork) => unitOfWork.EducationLevels.GetAll(s => s.Id == id).FirstOrDefault();
    }
}
