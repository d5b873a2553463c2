// Stand-in for the WebSocket class of Unity's websocket sample, over System.Net.WebSockets.ClientWebSocket.
// Connect is a coroutine; received text waits in a queue for RecvString; any failure or close sets error.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Sockets = System.Net.WebSockets;

public class WebSocket
{
    readonly Uri url;
    readonly Sockets.ClientWebSocket socket = new Sockets.ClientWebSocket();
    readonly CancellationTokenSource cancel = new CancellationTokenSource();
    readonly ConcurrentQueue<string> received = new ConcurrentQueue<string>();
    Task sending = Task.CompletedTask;
    volatile string m_error;

    public WebSocket(Uri url) { this.url = url; }

    /// <summary>Null while all is well; what went wrong once the connection failed or closed.</summary>
    public string error { get { return m_error; } }

    /// <summary>Waits (a frame at a time) until connected or failed.</summary>
    public IEnumerator Connect()
    {
        var connecting = socket.ConnectAsync(url, cancel.Token);
        while (!connecting.IsCompleted) yield return null;
        if (connecting.Exception != null) { m_error = connecting.Exception.GetBaseException().Message; yield break; }
        Task.Run(Receive);
    }

    public void SendString(string str)
    {
        if (socket.State != Sockets.WebSocketState.Open) return;
        var bytes = new ArraySegment<byte>(Encoding.UTF8.GetBytes(str));
        sending = sending.ContinueWith(_ => socket.SendAsync(bytes, Sockets.WebSocketMessageType.Text, true, cancel.Token)).Unwrap()
            .ContinueWith(t => { if (t.Exception != null) m_error = t.Exception.GetBaseException().Message; });
    }

    /// <summary>The oldest message not yet read, or null.</summary>
    public string RecvString()
    {
        return received.TryDequeue(out var s) ? s : null;
    }

    public void Close()
    {
        Action end = () => { cancel.Cancel(); socket.Dispose(); };
        if (socket.State == Sockets.WebSocketState.Open || socket.State == Sockets.WebSocketState.CloseReceived)
            socket.CloseOutputAsync(Sockets.WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).ContinueWith(_ => end());
        else end();
    }

    async Task Receive()
    {
        var buffer = new byte[8192];
        var message = new System.IO.MemoryStream();
        try
        {
            while (true)
            {
                var r = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), cancel.Token);
                if (r.MessageType == Sockets.WebSocketMessageType.Close) { m_error = "Connection closed"; return; }
                message.Write(buffer, 0, r.Count);
                if (!r.EndOfMessage) continue;
                received.Enqueue(Encoding.UTF8.GetString(message.ToArray()));
                message.SetLength(0);
            }
        }
        catch (Exception e) { if (!cancel.IsCancellationRequested) m_error = e.Message; }
    }
}
