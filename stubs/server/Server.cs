// Stands in for the game's web servers: world time, the time-zone service, the prices file, the game
// list with its posters and the operator billing (always unpaid). Listens on 127.0.0.1 at the port given
// as the first argument; WEB_BASE_URL sends every host here with path and query kept, so it routes by path.
using System;
using System.Buffers.Binary;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Json;

static class Server
{
    // Title, id and button text of the other games; no button text marks a game unavailable.
    static readonly string[][] Games =
    {
        new[] { "Puzzle Garden", "com.studio.puzzlegarden", "Download" },
        new[] { "Night Racer", "com.studio.nightracer", "Download" },
        new[] { "Word Tower", "com.studio.wordtower", null },
    };

    static void Main(string[] args)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("listening on 127.0.0.1:" + args[0]);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string type = "text/plain";
            byte[] body;
            try
            {
                body = Answer(context.Request, ref type);
                context.Response.StatusCode = body == null ? 404 : 200;
            }
            catch (Exception e)
            {
                body = Encoding.UTF8.GetBytes(e.Message);
                context.Response.StatusCode = 500;
            }
            body = body ?? Encoding.UTF8.GetBytes("404 Not Found");
            Console.WriteLine(context.Response.StatusCode + " " + context.Request.RawUrl);
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body);
            context.Response.Close();
        }
    }

    // The answer to a request, or null for an unknown path or action.
    static byte[] Answer(HttpListenerRequest request, ref string type)
    {
        string path = request.Url.AbsolutePath;
        NameValueCollection query = request.QueryString;
        string action = query["action"], phone = query["phone"];
        DateTime now = DateTime.UtcNow;
        string text = null;
        if (path == "/actualtime.cgi")
            text = "<timestamp time=\"" + (now - DateTime.UnixEpoch).Ticks / 10 + "\"/>";
        else if (path == "/v2.1/get-time-zone")
        {
            DateTime local = TimeZoneInfo.ConvertTimeFromUtc(now, TimeZoneInfo.FindSystemTimeZoneById(query["zone"]));
            text = "{\"status\":\"OK\",\"zoneName\":" + Quote(query["zone"]) + ",\"formatted\":\""
                + local.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "\"}";
        }
        else if (path.StartsWith("/_webservices/info/") && path.EndsWith("-prices.htm"))
            return File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "prices.txt"));
        else if (path == "/Products/games.xml")
        {
            // Records: title, id, poster url, store url, then button text and a dropped line, or "*".
            var list = new StringBuilder();
            foreach (string[] game in Games)
                list.Append(game[0] + "\n" + game[1] + "\nhttp://" + request.Url.Authority + "/Products/" + game[1] + ".png\n"
                    + "https://studio.example/games/" + game[1] + "\n" + (game[2] == null ? "*\n" : game[2] + "\n\n"));
            text = list.ToString();
        }
        else if (path.StartsWith("/Products/") && path.EndsWith(".png"))
        {
            type = "image/png";
            return Png(64, 32);
        }
        // Operator billing, laid out for HamrahAval's offset reads; answers without the phone number
        // where the script takes any "404" in the text for a missing page.
        else if (path.EndsWith("/hamrahaval.php") && action == "subscribe")
            text = "{\"Status\": 200, \"OtpId\": " + (now - DateTime.UnixEpoch).Ticks / TimeSpan.TicksPerSecond + ", \"Phone\": " + Quote(phone) + "}";
        else if (path.EndsWith("/hamrahaval.php") && action == "confirm")
            text = "{\"Status\": 200, \"Subscribed\": \"False\", \"Phone\": " + Quote(phone) + "}";
        else if (path.EndsWith("/hamrahaval.php") && action == "status")
            text = "{\"Status\": 200, \"Subscribed\": False, \"regex_operator\": \"" + Operator(phone) + "\"}";
        else if (path.EndsWith("/hamrahaval.php") && action == "unsubscribe")
            text = "{\"Status\": 200, \"Subscribed\": False}";
        else if (path.EndsWith("/hamrahaval.php") && action == "purchase")
            text = "{\"status\": \"sent\", \"phone\": " + Quote(phone) + ", \"id\": \"" + now.Ticks.ToString("x") + "\"}";
        else if (path.EndsWith("/hamrahaval.php") && action == "puconfirm")
            text = "{\"status\": \"retry\", \"id\": " + Quote(query["id"]) + "}";
        else if (path.EndsWith("/irancell.php") && action == "status")
            text = "{\"subscribed\": \"false\", \"phone\": " + Quote(phone) + "}";
        else if (path.Contains("/purchases/subscriptions/") && path.EndsWith(":cancel"))
            text = "";
        if (text == null)
            return null;
        type = text.StartsWith("{") ? "application/json" : text.StartsWith("<") ? "text/xml" : "text/plain";
        return Encoding.UTF8.GetBytes(text);
    }

    static string Quote(string value)
    {
        return JsonSerializer.Serialize(value ?? "");
    }

    // The operator a number belongs to, "mci" for the first operator's 091 and 099 ranges.
    static string Operator(string phone)
    {
        phone = phone ?? "";
        if (phone.StartsWith("98"))
            phone = "0" + phone.Substring(2);
        return phone.StartsWith("091") || phone.StartsWith("099") ? "mci" : phone.StartsWith("090") || phone.StartsWith("093") ? "mtn" : "other";
    }

    // A blank white grayscale PNG of the given size.
    static byte[] Png(int width, int height)
    {
        var row = new byte[width + 1];
        Array.Fill(row, (byte)255, 1, width);
        var pixels = new MemoryStream();
        using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            for (int y = 0; y < height; y++)
                zlib.Write(row);
        var header = new byte[13];
        BinaryPrimitives.WriteInt32BigEndian(header, width);
        BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
        header[8] = 8;
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", header);
        Chunk(png, "IDAT", pixels.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream png, string type, byte[] data)
    {
        var chunk = new byte[data.Length + 12];
        BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
        Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
        data.CopyTo(chunk, 8);
        uint crc = 0xFFFFFFFF;
        for (int i = 4; i < chunk.Length - 4; i++)
        {
            crc ^= chunk[i];
            for (int k = 0; k < 8; k++)
                crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(chunk.Length - 4), ~crc);
        png.Write(chunk);
    }
}
