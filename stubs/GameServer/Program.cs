// Stand-in for the game's web server (own small replacement): services.php (redeem codes) and FBPhoto.php on 127.0.0.1.
// Also stands in for Facebook's picture service (a sign-in service's part, not rebuilt): /<id>/picture answers a blank placeholder PNG.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace GameServer
{
    /// <summary>
    /// Usage: GameServer PORT. Answers any path ending in services.php or FBPhoto.php; fields
    /// come from the query string or a url-encoded POST body. The codes file (codes.txt beside
    /// the program) holds CODE|COINS|GEMS lines and the players file (players.txt) USERNAME|FBID
    /// lines; both are read again on every request; used codes are kept in memory until the
    /// server stops. Any path ending in /picture answers picture.png.
    /// </summary>
    public static class Program
    {
        #region Fields
        private static string s_CodesPath;
        private static string s_PlayersPath;
        private static readonly HashSet<string> s_UsedCodes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        #endregion

        public static int Main(string[] _args)
        {
            if (_args.Length < 1 || !int.TryParse(_args[0], out int port))
            {
                Console.Error.WriteLine("usage: GameServer PORT");
                return 2;
            }
            s_CodesPath = Path.Combine(AppContext.BaseDirectory, "codes.txt");
            s_PlayersPath = Path.Combine(AppContext.BaseDirectory, "players.txt");

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try
            {
                listener.Start();
            }
            catch (HttpListenerException e)
            {
                Console.Error.WriteLine("cannot listen on 127.0.0.1:" + port + ": " + e.Message);
                return 1;
            }
            Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/ codes " + s_CodesPath);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("error: " + e.Message);
                    try
                    {
                        Reply(context, 500, "error");
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        #region Requests
        private static void Handle(HttpListenerContext _context)
        {
            HttpListenerRequest request = _context.Request;
            NameValueCollection fields = ReadFields(request);
            string command = fields["command"] ?? string.Empty;
            string code = (fields["code"] ?? string.Empty).Trim();
            string path = request.Url.AbsolutePath;
            string answer;
            int status = 200;

            if (path.EndsWith("/services.php", StringComparison.OrdinalIgnoreCase))
            {
                answer = command switch
                {
                    "redeemBinary" => Redeem(code),
                    "redeemStatusBinary" => MarkUsed(code),
                    _ => "error"
                };
            }
            else if (path.EndsWith("/FBPhoto.php", StringComparison.OrdinalIgnoreCase))
            {
                answer = command == "getFB" ? FacebookId((fields["username"] ?? string.Empty).Trim()) : "error";
            }
            else if (path.EndsWith("/picture", StringComparison.OrdinalIgnoreCase))
            {
                Console.WriteLine(request.HttpMethod + " " + path + " -> picture.png");
                // Every id gets the same picture.png in this stub, unlike Facebook's picture
                // endpoint, which gives the profile picture of the user the path names.
                Reply(_context, 200, File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "picture.png")), "image/png");
                return;
            }
            else
            {
                status = 404;
                answer = "not found";
            }

            Console.WriteLine(request.HttpMethod + " " + path + " command=" + command + (code.Length > 0 ? " code=" + code : "") + " -> " + answer);
            Reply(_context, status, answer);
        }

        private static string Redeem(string _code)
        {
            string[] entry = FindCode(_code);
            if (entry == null)
            {
                return "empty";
            }
            if (s_UsedCodes.Contains(_code))
            {
                return "noavail";
            }
            return "avail|" + entry[1] + "|" + entry[2];
        }

        private static string MarkUsed(string _code)
        {
            if (FindCode(_code) == null)
            {
                return "empty";
            }
            s_UsedCodes.Add(_code);
            return "success";
        }

        /// <summary>The FBID of _username's USERNAME|FBID line (ignoring case), or "empty".</summary>
        private static string FacebookId(string _username)
        {
            if (_username.Length == 0 || !File.Exists(s_PlayersPath))
            {
                return "empty";
            }
            foreach (string line in File.ReadAllLines(s_PlayersPath))
            {
                string[] parts = line.Trim().Split('|');
                if (parts.Length == 2 && string.Equals(parts[0].Trim(), _username, StringComparison.OrdinalIgnoreCase) && parts[1].Trim().Length > 0)
                {
                    return parts[1].Trim();
                }
            }
            return "empty";
        }

        /// <summary>The CODE|COINS|GEMS line for _code (ignoring case), or null.</summary>
        private static string[] FindCode(string _code)
        {
            if (_code.Length == 0 || !File.Exists(s_CodesPath))
            {
                return null;
            }
            foreach (string line in File.ReadAllLines(s_CodesPath))
            {
                string[] parts = line.Trim().Split('|');
                if (parts.Length == 3 && string.Equals(parts[0].Trim(), _code, StringComparison.OrdinalIgnoreCase)
                    && int.TryParse(parts[1].Trim(), out int coins) && int.TryParse(parts[2].Trim(), out int gems))
                {
                    return new[] { parts[0].Trim(), coins.ToString(), gems.ToString() };
                }
            }
            return null;
        }
        #endregion

        #region Http
        private static NameValueCollection ReadFields(HttpListenerRequest _request)
        {
            NameValueCollection fields = HttpUtility.ParseQueryString(_request.Url.Query);
            if (!_request.HasEntityBody)
            {
                return fields;
            }
            using (StreamReader reader = new StreamReader(_request.InputStream, Encoding.UTF8))
            {
                fields.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
            }
            return fields;
        }

        private static void Reply(HttpListenerContext _context, int _status, string _text)
        {
            Reply(_context, _status, Encoding.UTF8.GetBytes(_text), "text/plain; charset=utf-8");
        }

        private static void Reply(HttpListenerContext _context, int _status, byte[] bytes, string _contentType)
        {
            HttpListenerResponse response = _context.Response;
            response.StatusCode = _status;
            response.ContentType = _contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }
        #endregion
    }
}
