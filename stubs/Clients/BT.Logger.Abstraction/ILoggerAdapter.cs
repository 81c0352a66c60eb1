// Stand-in for the maker's BT.Logger.Abstraction package (not served): the logger adapter that handlers take instead of ILogger<T>.
namespace BT.Logger.Abstraction;

/// <summary>Logging for <typeparamref name="T"/>, with the calls this project makes.</summary>
public interface ILoggerAdapter<T>
{
    void LogInformation(string message, params object[] args);

    void LogWarning(string message, params object[] args);

    void LogError(Exception exception, string message, params object[] args);
}
