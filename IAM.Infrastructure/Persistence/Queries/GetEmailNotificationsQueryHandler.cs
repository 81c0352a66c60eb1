/*
 * Returns one page of e-mail notifications as EmailNotificationDto. On each call it queries the
 * unit of work with the request's specification, without any caching.
 */
using IAM.Application;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Application.Persistence.Queries;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using Mapster;

namespace IAM.Infrastructure.Persistence.Queries;

/// <summary>
///     Manejador de consulta para <see cref="GetEmailNotificationsQuery"/>
/// </summary>
public class GetEmailNotificationsQueryHandler : IQueryHandler<GetEmailNotificationsQuery, PaginatedList<EmailNotificationDto>>
{
    private readonly IUnitOfWork _unitOfWork;

    /// <summary>
    ///     Inicializar acceso a objetos
    /// </summary>
    /// <param name="unitOfWork"></param>
    public GetEmailNotificationsQueryHandler(IUnitOfWork unitOfWork)
    {
        _unitOfWork = unitOfWork;
    }

    /// <summary>
    ///     Método para administrar la solicitud interna
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public async Task<Result<PaginatedList<EmailNotificationDto>>> Handle(GetEmailNotificationsQuery request, CancellationToken cancellationToken)
    {
        // The same filtered query feeds both the total and the page, so the count covers all
        // matching notifications.
        var model = _unitOfWork.EmailNotifications.FindWithSpecificationPattern(request.Specification);
        var count = model.Count();
        // A missing Page and PageCount mean 1 and 10; page 4 of 10 skips 30 rows.
        var query = model.Skip(((request.Page ?? 1) - 1) * (request.PageCount ?? 10)).Take(request.PageCount ?? 10);


        // The page is mapped with Mapster and materialised before CreateAsync gets it with the
        // total.
        var models = query.ProjectToType<EmailNotificationDto>().ToList();
        var countResults = await PaginatedList<EmailNotificationDto>.CreateAsync(models, count, request.Page ?? 1, request.PageCount ?? 10);
        
        return Result.Ok(countResults);
    }
}
