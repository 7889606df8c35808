// Stand-in for WebView2 and the Windows handler of BlazorWebView that drives it: a WebViewManager
// that serves the host page and the static files to a browser on 127.0.0.1, and carries Blazor's
// messages over a WebSocket where WebView2 uses its own message channel.
using System.Net;
using System.Net.WebSockets;
using System.Text;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.FileProviders;

namespace Microsoft.AspNetCore.Components.WebView.Maui;

public sealed class BlazorWebViewHost : WebViewManager
{
    // Goes right after <head> of each served page: the window.external that blazor.webview.js talks
    // through, over the WebSocket (sends wait until it opens), and the start that WebView2's
    // handler makes when the script tag says autostart="false".
    private const string Bridge = """

        <script>
        (() => {
            const socket = new WebSocket(`ws://${location.host}/_webview`), queue = [], receivers = [];
            socket.onopen = () => queue.splice(0).forEach(m => socket.send(m));
            socket.onmessage = e => receivers.forEach(r => r(e.data));
            window.external = {
                sendMessage: m => socket.readyState === WebSocket.OPEN ? socket.send(m) : queue.push(m),
                receiveMessage: r => receivers.push(r)
            };
            document.addEventListener('DOMContentLoaded', () => {
                if (document.querySelector('script[src$="blazor.webview.js"][autostart="false"]')) Blazor.start();
            });
        })();
        </script>
        """;

    private readonly HttpListener _listener = new();
    private readonly Uri _baseUri;
    private readonly object _sendLock = new();
    private WebSocket? _socket;

    /// <summary>Serves the view's host page and root components on http://127.0.0.1:port/.</summary>
    public BlazorWebViewHost(IServiceProvider services, BlazorWebView view, int port)
        : this(services, view, new Uri($"http://127.0.0.1:{port}/"))
    {
    }

    private BlazorWebViewHost(IServiceProvider services, BlazorWebView view, Uri baseUri)
        : base(services, Dispatcher.CreateDefault(), baseUri, ContentRoot(view.HostPage!),
               new JSComponentConfigurationStore(), Path.GetFileName(view.HostPage!))
    {
        _baseUri = baseUri;
        _listener.Prefixes.Add(baseUri.AbsoluteUri);
    }

    // The folder of the host page beside the app, as a published app has it; while it is absent the
    // build's static-web-assets manifest, which the base class reads, supplies the files.
    private static IFileProvider ContentRoot(string hostPage)
    {
        var folder = Path.Combine(AppContext.BaseDirectory, Path.GetDirectoryName(hostPage)!);
        return Directory.Exists(folder) ? new PhysicalFileProvider(folder) : new NullFileProvider();
    }

    /// <summary>Answers requests until the process ends.</summary>
    public async Task RunAsync()
    {
        _listener.Start();
        while (true)
        {
            var context = await _listener.GetContextAsync();
            _ = Task.Run(() => context.Request.IsWebSocketRequest ? ConnectAsync(context) : ServeAsync(context));
        }
    }

    private async Task ServeAsync(HttpListenerContext context)
    {
        // Only a page request falls back to the host page, so a missing file stays a 404.
        var isPage = context.Request.AcceptTypes?.Any(t => t.StartsWith("text/html")) == true;
        TryGetResponseContent(context.Request.Url!.GetLeftPart(UriPartial.Path), isPage,
            out var status, out var statusMessage, out var content, out var headers);

        var response = context.Response;
        response.StatusCode = status;
        response.StatusDescription = statusMessage;
        foreach (var (name, value) in headers)
            response.Headers[name] = value;

        if (headers.TryGetValue("Content-Type", out var type) && type.StartsWith("text/html"))
        {
            using var reader = new StreamReader(content);
            var html = await reader.ReadToEndAsync();
            var head = html.IndexOf("<head>", StringComparison.OrdinalIgnoreCase);
            content = new MemoryStream(Encoding.UTF8.GetBytes(head < 0 ? html : html.Insert(head + "<head>".Length, Bridge)));
        }

        using (content)
            await content.CopyToAsync(response.OutputStream);
        response.Close();
    }

    private async Task ConnectAsync(HttpListenerContext context)
    {
        // Only a page this host served may talk to the app.
        if (context.Request.Headers["Origin"] + "/" != _baseUri.AbsoluteUri)
        {
            context.Response.StatusCode = 403;
            context.Response.Close();
            return;
        }

        var socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
        // A reloaded or newly opened page becomes the attached one, as a WebView2 navigation does.
        Interlocked.Exchange(ref _socket, socket)?.Abort();

        var buffer = new byte[64 * 1024];
        var message = new MemoryStream();
        while (socket.State == WebSocketState.Open)
        {
            var received = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
            if (received.MessageType == WebSocketMessageType.Close)
                break;

            message.Write(buffer, 0, received.Count);
            if (received.EndOfMessage)
            {
                MessageReceived(_baseUri, Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length));
                message.SetLength(0);
            }
        }
    }

    protected override void SendMessage(string message)
    {
        // A WebSocket takes one send at a time; renders and JS calls may send from several threads.
        lock (_sendLock)
        {
            if (_socket is { State: WebSocketState.Open } socket)
                socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(message)), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
        }
    }

    // The browser is the person's own: navigating it means telling them where to go.
    protected override void NavigateCore(Uri absoluteUri) => Console.WriteLine($"Open {absoluteUri}");
}
