/*
 * Plain stand-in for the game's time server (GameClock asks http://time.example/...): a small HTTP
 * server on a free loopback port that answers any GET with the current time in ms since 1970 as
 * plain digits. Start returns its address, "127.0.0.1:port".
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class TimeServer
{
    public static string Start()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Thread thread = new Thread(() => Serve(listener));
        thread.IsBackground = true;
        thread.Start();
        return "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static void Serve(TcpListener listener)
    {
        while (true)
        {
            // A client that drops the connection ends only its own request.
            try
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    // Reads the request head up to its blank line; the path is not looked at.
                    byte[] buffer = new byte[4096];
                    string head = "";
                    while (!head.Contains("\r\n\r\n"))
                    {
                        int n = stream.Read(buffer, 0, buffer.Length);
                        if (n == 0)
                        {
                            break;
                        }
                        head += Encoding.ASCII.GetString(buffer, 0, n);
                    }
                    string body = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
                    string reply = "HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length
                        + "\r\nConnection: close\r\n\r\n" + body;
                    byte[] bytes = Encoding.ASCII.GetBytes(reply);
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (System.IO.IOException)
            {
            }
        }
    }
}
