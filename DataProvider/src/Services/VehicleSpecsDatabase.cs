/*
 * Looks up vehicle specs in a csv embedded as an assembly resource, which is parsed once on first
 * use through a Lazy. Rows are dropped if they have no manufacturer, a missing or zero start year,
 * or an unparsable end year. All other fields stay as raw strings. GetMakes and GetModels return
 * distinct, sorted names whose inclusive year range contains the given year. GetSpec copies the
 * first row matching year, make and model into a new VehicleLiteSpec.
 */
using DataProvider.Models;

namespace DataProvider.Services;

/// <summary>
/// Fully offline vehicle model lookup against an embedded copy of the ASLite25
/// manufacturer/model/year csv. Columns are found by their header names.
/// </summary>
public static class VehicleSpecsDatabase
{
  /// <summary>
  /// One parsed csv line. Only the two year columns are numbers, because the lookups filter on
  /// them; every text field defaults to an empty string when its column is absent.
  /// </summary>
  private sealed class Row
  {
    public string Manufacturer = "";
    public int StartYear;
    public int EndYear;
    public string Model = "";
    public string FrontTireSize = "";
    public string RearTireSize = "";
    public string NumberOfDoors = "";
    public string BodyStyle = "";
    public string DriveWheels = "";
    public string CurbWeight = "";
    public string WeightOnFront = "";
    public string WeightOnRear = "";
    public string CenterlineLength = "";
    public string VehicleWidth = "";
    public string Height = "";
    public string Wheelbase = "";
    public string FrontOverhang = "";
    public string FrontTrack = "";
    public string RearTrack = "";
    public string HeightFrontBumperTop = "";
    public string HeightRearBumperTop = "";
    public string HeightBaseWindshield = "";
    public string StabilityRatio = "";
    public string CgHeight = "";
    public string StabilityTrackWidth = "";
  }

  /// <summary>
  /// A Lazy built from a delegate is thread-safe by default, so LoadRows runs once even if the
  /// first lookups happen at the same time; every lookup then shares that one list.
  /// </summary>
  private static readonly Lazy<List<Row>> _rows = new(LoadRows);

  private static List<Row> LoadRows()
  {
    const string resourceName = "DataProvider.Resources.ASLite25_ASLite25.csv";
    using var stream = System.Reflection.Assembly.GetExecutingAssembly()
      .GetManifestResourceStream(resourceName);
    // If the resource is missing, the list is empty, so lookups return empty lists or null rather
    // than throwing.
    if (stream == null) return new List<Row>();

    using var reader = new StreamReader(stream);
    return ParseCsv(reader.ReadToEnd());
  }

  private static List<Row> ParseCsv(string text)
  {
    // "\r\n" is listed before "\n" and "\r" so a Windows line break is matched as one separator,
    // not two separators with an empty line between them.
    var lines = text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
    // An empty text or a header-only file gives no rows.
    if (lines.Length < 2) return new List<Row>();

    var headers = Split(lines[0]);
    var colMap = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
    // Header lookup ignores case; if two headers share a name, the later column wins.
    for (int i = 0; i < headers.Length; i++) colMap[headers[i]] = i;

    // Gives an empty string when the header lacks the key or the row has fewer cells than that
    // index. Example of the trimming: the cell " \"Ford\" " becomes "\"Ford\"" in Split, then
    // Ford; a quoted " Ford " keeps its inner spaces until the Trim here.
    string Field(string[] cols, string key) =>
      colMap.TryGetValue(key, out var idx) && idx < cols.Length ? cols[idx].Trim() : "";

    var rows = new List<Row>();
    for (int i = 1; i < lines.Length; i++)
    {
      // Blank lines, such as the one after a trailing newline, are skipped.
      if (string.IsNullOrWhiteSpace(lines[i])) continue;
      var cols = Split(lines[i]);
      var make = Field(cols, "Manufacturer");
      if (string.IsNullOrWhiteSpace(make)) continue;
      // Example: a STARTYEAR of "" or "0" drops the row. ENDYEAR only has to parse, so an end year
      // of 0 is kept, but no positive year then satisfies year <= EndYear and the row never
      // matches.
      if (!int.TryParse(Field(cols, "STARTYEAR"), out var start) || start == 0) continue;
      if (!int.TryParse(Field(cols, "ENDYEAR"), out var end)) continue;

      rows.Add(new Row
      {
        Manufacturer = make,
        StartYear = start,
        EndYear = end,
        Model = Field(cols, "MODEL"),
        FrontTireSize = Field(cols, "FrontTireSize"),
        RearTireSize = Field(cols, "RearTireSize"),
        NumberOfDoors = Field(cols, "NumberofDoors"),
        BodyStyle = Field(cols, "BodyStyle"),
        DriveWheels = Field(cols, "DRIVEWHL"),
        CurbWeight = Field(cols, "CurbWeight"),
        WeightOnFront = Field(cols, "WeightonFront"),
        WeightOnRear = Field(cols, "WeightonRear"),
        CenterlineLength = Field(cols, "CenterlineLength"),
        VehicleWidth = Field(cols, "VehicleWidth"),
        Height = Field(cols, "Height"),
        Wheelbase = Field(cols, "Wheelbase"),
        FrontOverhang = Field(cols, "FrontOverhang"),
        FrontTrack = Field(cols, "FrontTrack"),
        RearTrack = Field(cols, "RearTrack"),
        HeightFrontBumperTop = Field(cols, "HeightFrontBumperTop"),
        HeightRearBumperTop = Field(cols, "HeightRearBumperTop"),
        HeightBaseWindshield = Field(cols, "HeightBaseWindshield"),
        StabilityRatio = Field(cols, "StabilityRatio"),
        CgHeight = Field(cols, "CG_Height"),
        StabilityTrackWidth = Field(cols, "StabilityTrackWidth"),
      });
    }
    return rows;
  }

  /// <summary>Splits a simple csv line, trimming quotes and whitespace (no embedded commas in these fields).</summary>
  private static string[] Split(string line) =>
    line.Split(',').Select(f => f.Trim().Trim('"')).ToArray();

  /// <summary>
  /// The range is inclusive. Example: a row with StartYear 2015 and EndYear 2018 is returned for
  /// 2015 through 2018. Distinct ignores case and keeps the first spelling met.
  /// </summary>
  public static List<string> GetMakes(int year) =>
    _rows.Value
      .Where(r => year >= r.StartYear && year <= r.EndYear)
      .Select(r => r.Manufacturer)
      .Where(m => !string.IsNullOrWhiteSpace(m))
      .Distinct(StringComparer.OrdinalIgnoreCase)
      .OrderBy(m => m)
      .ToList();

  /// <summary>
  /// Same year filter as GetMakes, plus a make match that ignores case.
  /// </summary>
  public static List<string> GetModels(int year, string make) =>
    _rows.Value
      .Where(r => year >= r.StartYear && year <= r.EndYear
               && string.Equals(r.Manufacturer, make, StringComparison.OrdinalIgnoreCase))
      .Select(r => r.Model)
      .Where(m => !string.IsNullOrWhiteSpace(m))
      .Distinct(StringComparer.OrdinalIgnoreCase)
      .OrderBy(m => m)
      .ToList();

  public static VehicleLiteSpec? GetSpec(int year, string make, string model)
  {
    // When several rows match, only the first in file order is used.
    var row = _rows.Value.FirstOrDefault(r =>
      year >= r.StartYear && year <= r.EndYear
      && string.Equals(r.Manufacturer, make, StringComparison.OrdinalIgnoreCase)
      && string.Equals(r.Model, model, StringComparison.OrdinalIgnoreCase));
    // Null when no row covers this year, make and model.
    if (row == null) return null;

    // A new object is built on each call, so changes a caller makes to it do not reach the cached
    // rows.
    return new VehicleLiteSpec
    {
      Manufacturer = row.Manufacturer,
      StartYear = row.StartYear,
      EndYear = row.EndYear,
      Model = row.Model,
      FrontTireSize = row.FrontTireSize,
      RearTireSize = row.RearTireSize,
      NumberOfDoors = row.NumberOfDoors,
      BodyStyle = row.BodyStyle,
      DriveWheels = row.DriveWheels,
      CurbWeight = row.CurbWeight,
      WeightOnFront = row.WeightOnFront,
      WeightOnRear = row.WeightOnRear,
      CenterlineLength = row.CenterlineLength,
      VehicleWidth = row.VehicleWidth,
      Height = row.Height,
      Wheelbase = row.Wheelbase,
      FrontOverhang = row.FrontOverhang,
      FrontTrack = row.FrontTrack,
      RearTrack = row.RearTrack,
      HeightFrontBumperTop = row.HeightFrontBumperTop,
      HeightRearBumperTop = row.HeightRearBumperTop,
      HeightBaseWindshield = row.HeightBaseWindshield,
      StabilityRatio = row.StabilityRatio,
      CgHeight = row.CgHeight,
      StabilityTrackWidth = row.StabilityTrackWidth,
    };
  }
}
