/*
 * Answers a paged form-submission query in two passes over the specification's matches. The first
 * pass counts every match for the total. The second skips earlier pages, takes one page and
 * projects it to FormSubmissionDto. Both are then wrapped in PaginatedList inside a successful
 * Result.
 */
using IAM.Application;
using IAM.Application.Dto;
using IAM.Application.Persistence.Queries;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using Mapster;
using MediatR;
using Microsoft.AspNetCore.Http;
using IAM.Application.Interfaces;

namespace IAM.Infrastructure.Persistence.Queries;


public class GetFormSubmissionsQueryHandler : IQueryHandler<GetFormSubmissionsQuery, PaginatedList<FormSubmissionDto>>
{
    private readonly IUnitOfWork _unitOfWork;
   

    public GetFormSubmissionsQueryHandler(IUnitOfWork unitOfWork)
    {
        _unitOfWork = unitOfWork;
    }
    public async Task<Result<PaginatedList<FormSubmissionDto>>> Handle(GetFormSubmissionsQuery request, CancellationToken cancellationToken)
    {
        var count = _unitOfWork.FormSubmissions.FindWithSpecificationPattern(request.Specification).Count();
        var list = _unitOfWork.FormSubmissions
            .FindWithSpecificationPattern(request.Specification)
            .Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10))
            .Take(request.PageCount ?? 10)
            .ProjectToType<FormSubmissionDto>().ToList();



        // The same defaults of 1 and 10 used for Skip and Take are passed here, so the list's
        // paging values describe the slice that was actually taken.
        return Result.Ok(await PaginatedList<FormSubmissionDto>.CreateAsync(list, count, request.Page ?? 1, request.PageCount ?? 10));
    }

}
