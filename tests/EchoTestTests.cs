using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class EchoTestTests
{
    /// <summary>A websocket server on a free loopback port: echoes the first `echoes` messages, then
    /// closes once the answer to the last echo shows the client has read it (a close sent with the
    /// last echo could reach the client between its read and its error check, and the echo be lost).</summary>
    sealed class EchoServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string url;
        public readonly List<string> heard = new List<string>();

        public EchoServer(int echoes)
        {
            int port = FreePort();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            url = "ws://127.0.0.1:" + port + "/";
            Task.Run(() => Serve(echoes));
        }

        async Task Serve(int echoes)
        {
            try
            {
                var ws = (await (await listener.GetContextAsync()).AcceptWebSocketAsync(null)).WebSocket;
                var buffer = new byte[1024];
                for (int i = 0; i < echoes; i++)
                {
                    var r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    lock (heard) heard.Add(System.Text.Encoding.UTF8.GetString(buffer, 0, r.Count));
                    await ws.SendAsync(new ArraySegment<byte>(buffer, 0, r.Count), WebSocketMessageType.Text, true, CancellationToken.None);
                }
                await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
            }
            catch (Exception) { }
        }

        public void Dispose() { listener.Close(); }
    }

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Runs frames until the echo test logs an error (at most 10 s of real time).</summary>
    static void RunUntilError()
    {
        var clock = Stopwatch.StartNew();
        while (!Engine.logs.Any(l => l.StartsWith("Error:")) && clock.ElapsedMilliseconds < 10000)
        {
            Engine.Step();
            Thread.Sleep(1);
        }
    }

    [Fact]
    public void EchoTestAnswersEachReplyWithANumberedMessageUntilTheServerCloses()
    {
        Engine.Reset();
        using (var server = new EchoServer(3))
        {
            FrontKit.Place<EchoTest>("echo", e => e.url = server.url);
            RunUntilError();

            Assert.Equal(new[] { "Log: Received: Hi there", "Log: Received: Hi there0", "Log: Received: Hi there1", "Error: Error: Connection closed" },
                Engine.logs);
            lock (server.heard) Assert.Equal(new[] { "Hi there", "Hi there0", "Hi there1" }, server.heard);
        }
    }

    [Fact]
    public void EchoTestLogsTheErrorWhenNothingAnswersAtTheAddress()
    {
        Engine.Reset();
        FrontKit.Place<EchoTest>("echo", e => e.url = "ws://127.0.0.1:" + FreePort() + "/");
        RunUntilError();

        Assert.Single(Engine.logs);
        Assert.StartsWith("Error: Error: ", Engine.logs[0]);
    }
}
