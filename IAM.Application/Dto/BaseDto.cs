using Mapster;

namespace IAM.Application.Dto;

/// <summary>
/// Base of the DTOs: maps the DTO to its entity and back with Mapster; custom mappings are registered by
/// <see cref="Register"/> when the assembly is scanned.
/// </summary>
public abstract class BaseDto<TDto, TEntity> : IRegister
    where TDto : class
    where TEntity : class
{
    private TypeAdapterConfig Config { get; set; }

    /// <summary>
    /// Works only when TDto is the deriving type itself, as in CityDto : BaseDto&lt;CityDto,
    /// City&gt;.
    /// </summary>
    public TEntity ToEntity() => ((TDto)(object)this).Adapt<TEntity>();

    public static TDto FromEntity(TEntity entity) => entity.Adapt<TDto>();

    /// <summary>
    /// Config is set only by Register just before AddCustomMappings. Call these helpers from that
    /// override only.
    /// </summary>
    protected TypeAdapterSetter<TDto, TEntity> SetCustomMappings() => Config.ForType<TDto, TEntity>();

    protected TypeAdapterSetter<TEntity, TDto> SetCustomMappingsInverse() => Config.ForType<TEntity, TDto>();

    protected virtual void AddCustomMappings()
    {
    }

    public void Register(TypeAdapterConfig config)
    {
        Config = config;
        AddCustomMappings();
    }
}
