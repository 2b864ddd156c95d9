// A plain stand-in for the online leaderboard service that GameGUI posts to.
// It keeps players and scores in memory and answers from what was posted to it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Web;

namespace Scoreoid
{
    public static class Server
    {
        static readonly object Gate = new object();
        static readonly Dictionary<string, int> Best = new Dictionary<string, int>();

        public static HttpListener Start(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() => Serve(listener)) { IsBackground = true }.Start();
            return listener;
        }

        static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                try
                {
                    Handle(listener.GetContext());
                }
                catch (Exception)
                {
                }
            }
        }

        static void Handle(HttpListenerContext context)
        {
            int status = 200;
            string xml;
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                xml = Answer(context.Request.Url.AbsolutePath, HttpUtility.ParseQueryString(body), ref status);
            }
            catch (Exception)
            {
                status = 500;
                xml = "<error>Server error</error>";
            }
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml";
            context.Response.Close(Encoding.UTF8.GetBytes(xml), true);
        }

        static string Answer(string path, NameValueCollection form, ref int status)
        {
            // Only username, score and limit are read. Scoreoid's api_key, game_id and response
            // fields are ignored, and this stub always answers in XML.
            string username = form["username"] ?? "";
            int score, best, limit;
            bool hasScore = int.TryParse(form["score"], out score);
            lock (Gate)
            {
                switch (path)
                {
                    case "/v1/createPlayer":
                        return Best.TryAdd(username, hasScore ? score : 0)
                            ? "<success>The player has been created</success>"
                            : "<error>A player with that username already exists</error>";
                    case "/v1/createScore":
                        if (hasScore)
                        {
                            Best[username] = Best.TryGetValue(username, out best) ? Math.Max(best, score) : score;
                        }
                        return hasScore ? "<success>The score has been saved</success>" : "<error>No score</error>";
                    case "/v1/getPlayer":
                        return Best.TryGetValue(username, out best)
                            ? "<player username=\"" + SecurityElement.Escape(username) + "\" best_score=\"" + best + "\"/>"
                            : "<error>Player not found</error>";
                    case "/v1/getBestScores":
                        limit = int.TryParse(form["limit"], out limit) ? Math.Max(limit, 0) : 10;
                        StringBuilder xml = new StringBuilder();
                        foreach (KeyValuePair<string, int> p in Best.OrderByDescending(e => e.Value).Take(limit))
                        {
                            xml.Append("<player username=\"" + SecurityElement.Escape(p.Key) + "\"><score score=\"" + p.Value + "\"/></player>");
                        }
                        return xml.Length == 0 ? "<scores/>" : "<scores>" + xml + "</scores>";
                    default:
                        status = 404;
                        return "<error>Unknown call</error>";
                }
            }
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            Server.Start(port);
            Console.WriteLine("listening on http://127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
