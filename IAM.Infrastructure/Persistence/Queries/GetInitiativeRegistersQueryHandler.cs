/*
 * Pages initiative registers that match the request's specification. It returns the total match
 * count and one page of InitiativeRegisterDto in a successful Result.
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


public class GetInitiativeRegistersQueryHandler : IQueryHandler<GetInitiativeRegistersQuery, PaginatedList<InitiativeRegisterDto>>
{
    private readonly IUnitOfWork _unitOfWork;
   

    public GetInitiativeRegistersQueryHandler(IUnitOfWork unitOfWork)
    {
        _unitOfWork = unitOfWork;
    }
    public async Task<Result<PaginatedList<InitiativeRegisterDto>>> Handle(GetInitiativeRegistersQuery request, CancellationToken cancellationToken)
    {
        
        _unitOfWork.InitiativeRegisters.GetAll(true).ToList();
        var count = _unitOfWork.InitiativeRegisters.FindWithSpecificationPattern(request.Specification).Count();
        var list = _unitOfWork.InitiativeRegisters
            .FindWithSpecificationPattern(request.Specification)
            .Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10))
            .Take(request.PageCount ?? 10)
            .ToList().Adapt<List<InitiativeRegisterDto>>();



        return Result.Ok(await PaginatedList<InitiativeRegisterDto>.CreateAsync(list, count, request.Page ?? 1, request.PageCount ?? 10));
    }

}
