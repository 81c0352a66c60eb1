/*
 * Returns one page of applications selected by the request's specification. It counts all matches
 * first, then pages them and projects the page to IdsApplicationDto, returning both inside a
 * successful PaginatedList result.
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
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using IAM.Application.Settings;
using IAM.Application.Specifications;

namespace IAM.Infrastructure.Persistence.Queries;


public class GetIdsApplicationQueryHandler : IQueryHandler<GetIdsApplicationQuery, PaginatedList<IdsApplicationDto>>
{
    private readonly IUnitOfWork _unitOfWork;
   
    private readonly IMemoryCache _cache;
    private readonly IAMCacheSettings _optionsIamCacheSettings;

    public GetIdsApplicationQueryHandler(IUnitOfWork unitOfWork, IMemoryCache cache,IOptionsMonitor<IAMCacheSettings> optionsIamCacheSettings)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
        // CurrentValue is read once in the constructor, so this handler instance keeps that
        // snapshot of the settings even if the monitored options change later.
        _optionsIamCacheSettings = optionsIamCacheSettings.CurrentValue;
    }
    public async Task<Result<PaginatedList<IdsApplicationDto>>> Handle(GetIdsApplicationQuery request, CancellationToken cancellationToken)
    {
        var count = _unitOfWork.Applications.FindWithSpecificationPattern(request.Specification).Count();
        var list = _unitOfWork.Applications
            .FindWithSpecificationPattern(request.Specification)
            .Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10))
            .Take(request.PageCount ?? 10)
            .ProjectToType<IdsApplicationDto>().ToList();



        return Result.Ok(await PaginatedList<IdsApplicationDto>.CreateAsync(list, count, request.Page ?? 1, request.PageCount ?? 10));
    }

}
