// Stand-in for an SMTP server: a tiny sink on 127.0.0.1:Smtp:Port (default 2525) that speaks enough SMTP for
// System.Net.Mail.SmtpClient (FluentEmail.Smtp) and keeps each message in Store.Mails instead of delivering it.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace Stubs.Server;

public class SmtpSink(Store store, IConfiguration config, ILogger<SmtpSink> logger) : BackgroundService
{
    protected override async Task ExecuteAsync(CancellationToken stop)
    {
        var listener = new TcpListener(IPAddress.Loopback, config.GetValue("Smtp:Port", 2525));
        listener.Start();
        logger.LogInformation("SMTP sink listening on {Endpoint}", listener.LocalEndpoint);
        try
        {
            while (!stop.IsCancellationRequested)
            {
                var client = await listener.AcceptTcpClientAsync(stop);
                _ = Task.Run(() => Serve(client, stop), stop);
            }
        }
        catch (OperationCanceledException) { }
        finally { listener.Stop(); }
    }

    private async Task Serve(TcpClient client, CancellationToken stop)
    {
        using var _ = client;
        try
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.UTF8);
            var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
            string from = null;
            var rcpts = new List<string>();
            await writer.WriteLineAsync("220 localhost stand-in SMTP sink ready");
            string line;
            while ((line = await reader.ReadLineAsync(stop)) != null)
            {
                var verb = line.Split(' ', 2)[0].ToUpperInvariant();
                var arg = line.Length > verb.Length ? line[(verb.Length + 1)..].Trim() : "";
                switch (verb)
                {
                    case "EHLO":
                    case "HELO":
                        from = null; rcpts.Clear();
                        await writer.WriteLineAsync("250 localhost");
                        break;
                    case "MAIL":
                        from = Address(arg); rcpts.Clear();
                        await writer.WriteLineAsync("250 OK");
                        break;
                    // Any address is accepted with 250, where a real server may refuse recipients
                    // it does not serve, for example with 550.
                    case "RCPT":
                        if (from == null) { await writer.WriteLineAsync("503 MAIL FROM first"); break; }
                        rcpts.Add(Address(arg));
                        await writer.WriteLineAsync("250 OK");
                        break;
                    case "DATA":
                        if (rcpts.Count == 0) { await writer.WriteLineAsync("503 RCPT TO first"); break; }
                        await writer.WriteLineAsync("354 End data with <CR><LF>.<CR><LF>");
                        var data = new StringBuilder();
                        while ((line = await reader.ReadLineAsync(stop)) != null && line != ".")
                            data.Append(line.StartsWith('.') ? line[1..] : line).Append("\r\n");
                        if (line == null) return;
                        var raw = data.ToString();
                        store.Mails.Enqueue(new MailMessageRecord(from, rcpts.ToArray(), Subject(raw), raw, DateTimeOffset.UtcNow));
                        from = null; rcpts.Clear();
                        await writer.WriteLineAsync("250 OK queued");
                        break;
                    case "RSET":
                        from = null; rcpts.Clear();
                        await writer.WriteLineAsync("250 OK");
                        break;
                    case "NOOP":
                        await writer.WriteLineAsync("250 OK");
                        break;
                    case "QUIT":
                        await writer.WriteLineAsync("221 Bye");
                        return;
                    default:
                        await writer.WriteLineAsync("502 Command not implemented");
                        break;
                }
            }
        }
        catch (Exception e) when (e is IOException or OperationCanceledException or SocketException)
        {
        }
        catch (Exception e)
        {
            logger.LogWarning(e, "SMTP sink: connection dropped");
        }
    }

    // "FROM:<a@b> SIZE=1" -> "a@b"
    private static string Address(string arg)
    {
        var m = Regex.Match(arg, "<([^>]*)>");
        return m.Success ? m.Groups[1].Value : arg[(arg.IndexOf(':') + 1)..].Trim();
    }

    // The Subject header, unfolded, with RFC 2047 encoded words (=?utf-8?B?...?= / ?Q?) decoded.
    private static string Subject(string raw)
    {
        var headers = raw.Split("\r\n\r\n", 2)[0].Replace("\r\n ", " ").Replace("\r\n\t", " ");
        var m = Regex.Match(headers, @"^Subject:[ \t]*(.*)$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
        if (!m.Success) return null;
        var value = Regex.Replace(m.Groups[1].Value.TrimEnd('\r'), @"\?=\s+=\?", "?==?");
        return Regex.Replace(value, @"=\?([^?]+)\?([BbQq])\?([^?]*)\?=", w =>
        {
            try { return Decode(w); } catch (Exception) { return w.Value; } // unknown charset or bad data: leave as is
        });
    }

    private static string Decode(Match w)
    {
        var enc = Encoding.GetEncoding(w.Groups[1].Value);
        var text = w.Groups[3].Value;
        if (w.Groups[2].Value is "B" or "b") return enc.GetString(Convert.FromBase64String(text));
        var bytes = new List<byte>();
        for (var i = 0; i < text.Length; i++)
        {
            if (text[i] == '=' && i + 2 < text.Length) { bytes.Add(Convert.ToByte(text.Substring(i + 1, 2), 16)); i += 2; }
            else bytes.Add((byte)(text[i] == '_' ? ' ' : text[i]));
        }
        return enc.GetString(bytes.ToArray());
    }
}
