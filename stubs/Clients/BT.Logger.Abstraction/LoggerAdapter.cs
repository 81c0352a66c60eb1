// Stand-in for the maker's BT.Logger.Abstraction package (not served): ILoggerAdapter<T> handed on to Microsoft.Extensions.Logging.
using Microsoft.Extensions.Logging;

namespace BT.Logger.Abstraction;

/// <summary>Passes each call on to an <see cref="ILogger{T}"/>; register as open generic for <see cref="ILoggerAdapter{T}"/>.</summary>
public class LoggerAdapter<T> : ILoggerAdapter<T>
{
    private readonly ILogger<T> _logger;

    public LoggerAdapter(ILogger<T> logger)
    {
        _logger = logger;
    }

    public void LogInformation(string message, params object[] args) => _logger.LogInformation(message, args);

    public void LogWarning(string message, params object[] args) => _logger.LogWarning(message, args);

    public void LogError(Exception exception, string message, params object[] args) => _logger.LogError(exception, message, args);
}
