/*
 * Serves a paged list of email templates. The request's specification is run twice. The first run
 * counts every match for the total. The second skips earlier pages, takes one page and projects it
 * to EmailTemplateDto. Both results go to PaginatedList.CreateAsync, wrapped in a successful
 * Result.
 */
using FluentEmail.Core;
using IAM.Application;
using IAM.Application.Dto;
using IAM.Application.Persistence.Queries;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using LazyCache;
using Mapster;
using MediatR;
using Microsoft.AspNetCore.Http;
using IAM.Application.Interfaces;

namespace IAM.Infrastructure.Persistence.Queries;


public class GetEmailTemplateQueryHandler : IQueryHandler<GetEmailTemplateQuery, PaginatedList<EmailTemplateDto>>
{
    private readonly IUnitOfWork _unitOfWork;
    private readonly IAppCache _cache;
    private readonly ISender _sender;
    private readonly HttpContext _httpContext;

    public GetEmailTemplateQueryHandler(IUnitOfWork unitOfWork, IAppCache cache, IHttpContextAccessor contextAccessor, ISender sender)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        _sender = sender;
        _httpContext = contextAccessor.HttpContext;
    }
    public async Task<Result<PaginatedList<EmailTemplateDto>>> Handle(GetEmailTemplateQuery request, CancellationToken cancellationToken)
    {
        // The count is taken before Skip and Take, so it is the total number of matches, not the
        // page size.
        var count = _unitOfWork.EmailTemplates.FindWithSpecificationPattern(request.Specification).Count();
        var list = _unitOfWork.EmailTemplates
            .FindWithSpecificationPattern(request.Specification)
            .Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10))
            .Take(request.PageCount ?? 10)
            .ProjectToType<EmailTemplateDto>().ToList();



        return Result.Ok(await PaginatedList<EmailTemplateDto>.CreateAsync(list, count, request.Page ?? 1, request.PageCount ?? 10));
    }

}
