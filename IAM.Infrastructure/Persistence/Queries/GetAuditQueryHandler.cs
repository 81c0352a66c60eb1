using IAM.Application;
using IAM.Application.Interfaces;
using IAM.Application.Persistence.Queries;
using IAM.Domain.Base;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using Microsoft.AspNetCore.Http;

namespace IAM.Infrastructure.Persistence.Queries;

/// <summary>
///     Manejador para consultar las auditorías de los registros
/// </summary>
public class GetAuditQueryHandler : IQueryHandler<GetAuditQuery, PaginatedList<Audit>>
{
    private readonly IUnitOfWork _unitOfWork;
    private readonly HttpContext _httpContext;

    /// <summary>
    ///     Inicializar acceso a objetos
    /// </summary>
    /// <param name="unitOfWork"></param>
    /// <param name="contextAccessor"></param>
    public GetAuditQueryHandler(IUnitOfWork unitOfWork, IHttpContextAccessor contextAccessor)
    {
        // The null-forgiving operator only silences the compiler; when no HTTP request is active
        // this field still holds null.
        _httpContext = contextAccessor.HttpContext!;
        _unitOfWork = unitOfWork;
    }

    /// <summary>
    ///     Método para administrar la solicitud interna
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public async Task<Result<PaginatedList<Audit>>> Handle(GetAuditQuery request, CancellationToken cancellationToken)
    {
        var query = _unitOfWork.Audits.FindWithSpecificationPattern(request.Specification);
        // The query is handed over unpaged, with Page defaulting to 1 and page size to 10 when the
        // request leaves them null.
        var countResults = await PaginatedList<Audit>.CreateAsync(query, request.Page ?? 1, request.PageCount ?? 10);

        return Result.Ok(countResults);
    }
}
