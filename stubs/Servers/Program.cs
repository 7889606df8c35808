// Stands in, on 127.0.0.1, for two outside servers:
// - the update feed: GET <any path>/calcs-manifest.json answers the manifest for the version and
//   installer file given on the command line (size and SHA-256 computed from the file), and GET
//   <same path>/<installer file name> serves the file;
// - NHTSA vPIC: GET /api/vehicles/DecodeVin/{vin}?format=json decodes the model year from the VIN
//   and the make from its WMI (wmi.csv), in vPIC's Results[{Variable, Value}] shape.
// Usage: Servers PORT VERSION INSTALLER [NOTE...]
using System.Net;
using System.Security.Cryptography;
using System.Text.Json;

if (args.Length < 3)
{
    Console.Error.WriteLine("usage: Servers PORT VERSION INSTALLER [NOTE...]");
    return 2;
}
var port = args[0];
var version = args[1];
var installer = Path.GetFullPath(args[2]);
var notes = args[3..];
var installerBytes = File.ReadAllBytes(installer);
var sha256 = Convert.ToHexString(SHA256.HashData(installerBytes));
var makes = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "wmi.csv"))
    .Select(line => line.Split(',', 2)).ToDictionary(p => p[0], p => p[1]);

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"Listening on http://127.0.0.1:{port}/ (update {version}, {installerBytes.Length} bytes, SHA-256 {sha256})");

while (true)
{
    var context = await listener.GetContextAsync();
    var path = context.Request.Url!.AbsolutePath;
    var response = context.Response;
    byte[] body;
    if (path.EndsWith("/calcs-manifest.json"))
    {
        var downloadUrl = $"http://127.0.0.1:{port}{path[..^"calcs-manifest.json".Length]}{Uri.EscapeDataString(Path.GetFileName(installer))}";
        body = JsonSerializer.SerializeToUtf8Bytes(new { version, notes, downloadUrl, fileSizeBytes = installerBytes.Length, sha256 });
        response.ContentType = "application/json";
    }
    else if (path.EndsWith("/" + Path.GetFileName(installer)))
    {
        body = installerBytes;
        response.ContentType = "application/octet-stream";
    }
    else if (path.StartsWith("/api/vehicles/DecodeVin/"))
    {
        body = JsonSerializer.SerializeToUtf8Bytes(DecodeVin(Uri.UnescapeDataString(path["/api/vehicles/DecodeVin/".Length..])));
        response.ContentType = "application/json";
    }
    else
    {
        body = [];
        response.StatusCode = 404;
    }
    Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url.PathAndQuery} -> {response.StatusCode}");
    await response.OutputStream.WriteAsync(body);
    response.Close();
}

object DecodeVin(string vin)
{
    vin = vin.ToUpperInvariant();
    string make = "", year = "";
    var complete = vin.Length == 17;
    if (complete)
    {
        make = makes.GetValueOrDefault(vin[..3], "");
        // Position 10 runs through 30 codes, one a year; a letter in position 7 puts the code in the
        // 2010-2039 cycle, a digit in 1980-2009.
        var code = "ABCDEFGHJKLMNPRSTVWXY123456789".IndexOf(vin[9]);
        if (code >= 0) year = (1980 + code + (char.IsLetter(vin[6]) ? 30 : 0)).ToString();
    }
    (string Variable, string Value)[] results =
    [
        ("Error Code", complete ? "0" : "6"),
        ("Error Text", complete ? "0 - VIN decoded clean" : "6 - Incomplete VIN"),
        ("Make", make),
        ("Model", ""),
        ("Model Year", year),
        ("Trim", ""),
    ];
    return new
    {
        Count = results.Length,
        Message = "Results returned successfully",
        SearchCriteria = $"VIN:{vin}",
        Results = results.Select(r => new { r.Value, r.Variable }),
    };
}
