// Stand-in for the gallery's sign-in service. It listens on 127.0.0.1:PORT and answers a GET whose
// query has the given username and password with the body "success", any other with "fail".
// Login.cs keeps its address; the setting http_proxy=http://127.0.0.1:PORT points it here.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class LoginService
{
    public static void Main(string[] args)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("sign-in stand-in on 127.0.0.1:" + args[0]);
        Serve(listener, args[1], args[2]);
    }

    public static void Serve(TcpListener listener, string userName, string password)
    {
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream);
                string target = (reader.ReadLine() ?? "").Split(' ').ElementAtOrDefault(1) ?? "";
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                string[] query = target.Contains('?') ? target.Substring(target.IndexOf('?') + 1).Split('&') : new string[0];
                bool known = query.Contains("username=" + Uri.EscapeDataString(userName)) && query.Contains("password=" + Uri.EscapeDataString(password));
                string body = known ? "success" : "fail";
                byte[] answer = Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                stream.Write(answer, 0, answer.Length);
            }
        }
    }
}
