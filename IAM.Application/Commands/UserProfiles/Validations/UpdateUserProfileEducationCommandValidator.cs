/*
 * Validates an update to one education entry of a user profile by checking its identifiers and
 * then its detail fields. The chosen education level controls the rest: it is looked up through
 * the unit of work, and each of its UI options decides, field by field, whether that field's rules
 * run. One local variable holds the looked-up level. Whichever rule first needs it fills it in, so
 * the identifier check and every condition read the same entity. All messages are formatted from
 * the shared localizer once, when the constructor runs.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared;
using IAM.Shared.Enums;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class UpdateUserProfileEducationCommandValidator : AbstractValidator<UpdateUserProfileEducationCommand>
{
	public UpdateUserProfileEducationCommandValidator(
		IStringLocalizer<SharedResource> sharedLocalizer,
		IUnitOfWork unitOfWork)
	{
		// The Must check and every When below capture this variable. The ??= operator fills it on
		// first use. If the lookup finds no level, the variable stays null and the next rule that
		// reads it runs the lookup again.
		EducationLevel? educationLevel = null;
		// A missing identifier and an empty identifier get the same "is required" message, so the
		// client sees one wording for both cases.
		RuleFor(x => x.Id)
			.NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Id"]))
			.NotEqual(UserProfileEducationId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],
				sharedLocalizer["Id"]));
		RuleFor(x => x.UserId)
			.NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]))
			.NotEqual(UserId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],
				sharedLocalizer["UserId"]));
		RuleFor(x => x.UserProfileId)
			.NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]))
			.NotEqual(UserProfileId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],
				sharedLocalizer["UserProfileId"]));
		// The Must check skips the lookup for the empty id, since NotEqual has already reported
		// it, so that value produces only the required message. Any other id fails as invalid when
		// no education level matches it.
		RuleFor(x => x.EducationLevelId)
			.NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["EducationLevelId"]))
			.NotEqual(EducationLevelId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],
				sharedLocalizer["EducationLevelId"]))
			.Must(id => id == EducationLevelId.Empty || (educationLevel ??= GetEducationLevel(id, unitOfWork)) != null)
			.WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["EducationLevelId"]));
		// NotNull has no message of its own here, so it reports the library's default text. The
		// When applies to the whole chain, so these checks run only when the level marks Country
		// as Required. If the level is unknown, the option reads as null and the field is not
		// checked.
		RuleFor(x => x.CountryId)
			.NotNull()
			.NotEmpty().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["CountryId"]))
			.NotEqual(CountryId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],
				sharedLocalizer["CountryId"]))
			.When(x =>
			{
				educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork);
				return educationLevel?.Country == UiOption.Required;
			});
		RuleFor(x => x.EducationalEntityId)
			.NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],
				sharedLocalizer["EducationalEntityId"]))
			.NotEqual(EducationalEntityId.Empty).WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],
				sharedLocalizer["EducationalEntityId"]))
			.When(x =>
			{
				educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork);
				return educationLevel?.EducationalEntity == UiOption.Required;
			});
		// When the level requires College, it must be 3 to 50 characters long; for example, "BA"
		// fails the minimum.
		RuleFor(x => x.College)
			.NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["College"]))
			.MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"], sharedLocalizer["College"], 3))
			.MaximumLength(50).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"], sharedLocalizer["College"], 50))
			.When(x =>
			{
				educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork);
				return educationLevel?.College == UiOption.Required;
			});
		RuleFor(x => x.EducationalEntityOther)
			.NotNull().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"],
				sharedLocalizer["EducationalEntityOther"]))
			.MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"],
				sharedLocalizer["EducationalEntityOther"], 3))
			.MaximumLength(50).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"],
				sharedLocalizer["EducationalEntityOther"], 50))
			.When(x =>
			{
				educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork);
				// The free-text entity name is checked only when the level asks for it and the
				// selected entity is the predefined Other entry. Choosing any listed entity skips
				// these checks.
				return educationLevel?.EducationalEntityOther == UiOption.Required &&
				       x.EducationalEntityId == EducationalEntity.Other.Id;
			});
		RuleFor(x => x.Speciality)
			.NotNull()
			.WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Speciality"]))
			.MinimumLength(3).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"],
				sharedLocalizer["Speciality"], 3))
			.MaximumLength(50).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"],
				sharedLocalizer["Speciality"], 50))
			.When(x =>
			{
				educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork);
				return educationLevel?.Speciality == UiOption.Required;
			});
		// NotEmpty rejects the type's default value, so a grade of 0 fails as missing even though
		// the range checks alone would accept 0 to 100.
		RuleFor(x => x.Grade)
			.NotEmpty().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Grade"]))
			.GreaterThanOrEqualTo(0).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"],
				sharedLocalizer["Grade"], 0))
			.LessThanOrEqualTo(100).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"],
				sharedLocalizer["Grade"], 100))
			.When(x =>
			{
				educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork);
				return educationLevel?.Grade == UiOption.Required;
			});
		// GradeOff is the scale that Grade is measured against, so it must be at least Grade. For
		// example, Grade 85 with GradeOff 80 fails as invalid, while 85 out of 100 passes.
		RuleFor(x => x.GradeOff)
			.NotEmpty().WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["GradeOff"]))
			.GreaterThanOrEqualTo(s => s.Grade).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["GradeOff"]))
			.GreaterThanOrEqualTo(0).WithMessage(string.Format(sharedLocalizer["{0}IsTooSmall.MinimumCharactersIs{1}"],
				sharedLocalizer["GradeOff"], 0))
			.LessThanOrEqualTo(100).WithMessage(string.Format(sharedLocalizer["{0}IsTooLong.MaximumCharactersIs{1}"],
				sharedLocalizer["GradeOff"], 100))
			.When(x =>
			{
				educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork);
				return educationLevel?.GradeOff == UiOption.Required;
			});
		// DateTime.Now.Year + 1 is computed once, when the constructor builds the rule, not on
		// each validation. The upper limit therefore stays at the construction year plus one for
		// as long as this instance is used.
		RuleFor(x => x.RegisterYear)
			.NotEmpty()
			.WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["RegisterYear"]))
			.GreaterThanOrEqualTo(1900).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["RegisterYear"]))
			.LessThanOrEqualTo(DateTime.Now.Year + 1).WithMessage(string.Format(sharedLocalizer["{0}Invalid"], sharedLocalizer["RegisterYear"]))
			.When(x =>
			{
				educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork);
				return educationLevel?.RegisterYear == UiOption.Required;
			});
		// Graduation must be strictly after registration, so equal years fail. All of these checks
		// are skipped while StillStudying is true or when the level does not require the year.
		RuleFor(x => x.GraduationYear)
			.NotNull()
			.NotEmpty()
			.WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["GraduationYear"]))
			.GreaterThan(s => s.RegisterYear).WithMessage(string.Format(sharedLocalizer["{0}MustBeGreaterThan{1}"],
				sharedLocalizer["GraduationYear"], sharedLocalizer["RegisterYear"]))
            .GreaterThanOrEqualTo(1900).WithMessage(string.Format(sharedLocalizer["{0}MustBeGreaterThanOrEqual{1}"],
                sharedLocalizer["GraduationYear"], 1900))
            .LessThanOrEqualTo(DateTime.Now.Year + 1).WithMessage(string.Format(
                sharedLocalizer["{0}MustBeLessThanOrEqual{1}"],
                sharedLocalizer["GraduationYear"], DateTime.Now.Year + 1))
            .When(x =>
			{
				educationLevel ??= GetEducationLevel(x.EducationLevelId, unitOfWork);
				return educationLevel?.GraduationYear == UiOption.Required && !x.StillStudying;
			});
	}

	/// <summary>
	/// Returns the first education level whose Id matches, or null when none does. The
	/// null-forgiving operator only silences the compiler, which is why the callers test the result
	/// with != null and ?. instead of assuming a value.
	/// </summary>
	private EducationLevel GetEducationLevel(EducationLevelId id, IUnitOfWork unitOfWork)
	{
        var educationLevel = unitOfWork.EducationLevels.GetAll(s => s.Id == id).FirstOrDefault();
        return educationLevel!;
	}
}
