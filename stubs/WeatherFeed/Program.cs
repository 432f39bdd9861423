// Stand-in for the retired weather RSS service that GetWeather (src/MainWindow.xaml.cs) loads:
// answers GET /forecastrss?w=ID with the RSS document kept beside this program as ID.xml, and
// 404 for an ID that has no such file.
using System.Net;

const string Prefix = "http://localhost:8765/";

var listener = new HttpListener();
listener.Prefixes.Add(Prefix);
listener.Start();
Console.WriteLine("Weather feed stand-in on " + Prefix + "forecastrss?w=ID");

while (true)
{
    HttpListenerContext context = listener.GetContext();
    string id = context.Request.QueryString["w"] ?? "";
    string file = Path.Combine(AppContext.BaseDirectory, id + ".xml");
    if (context.Request.HttpMethod == "GET" && context.Request.Url?.AbsolutePath == "/forecastrss"
        && id.Length > 0 && id.All(char.IsAsciiDigit) && File.Exists(file))
    {
        context.Response.ContentType = "application/rss+xml; charset=utf-8";
        context.Response.OutputStream.Write(File.ReadAllBytes(file));
    }
    else
    {
        context.Response.StatusCode = 404;
    }
    context.Response.Close();
}
