/*
 * Loads an embedded CSV of vehicle specs into memory once, on the first query, and answers year,
 * make and model lookups against it. The Lazy field runs LoadRows on first access; LoadRows reads
 * the resource text, and ParseCsv maps header names to column indexes and builds one Row for each
 * usable line. GetMakes and GetModels keep rows whose StartYear–EndYear range covers the year,
 * drop blanks, remove duplicates case-insensitively and sort. GetSpec copies the first matching
 * row into a new VehicleLiteSpec. A missing resource gives an empty table, so every query returns
 * an empty list or null.
 */
using DataProvider.Models;

namespace DataProvider.Services;

/// <summary>
/// Lite vehicle-spec table, embedded as a CSV resource, queried by year/make/model.
/// </summary>
public static class VehicleSpecsDatabase
{
    /// <summary>
    /// Lazy with the default mode runs LoadRows at most once even when several threads query first
    /// at the same time; if LoadRows throws, that exception is cached and rethrown on every later
    /// access.
    /// </summary>
    private static readonly Lazy<List<Row>> _rows = new(LoadRows);

    private sealed class Row
    {
        /// <summary>
        /// Only the year bounds are parsed as numbers; every spec value is kept as the trimmed CSV
        /// text, so an unparseable or blank cell stays a string, often "".
        /// </summary>
        public int StartYear, EndYear;
        public string Manufacturer = "", Model = "";
        public string FrontTireSize = "", RearTireSize = "", NumberOfDoors = "", BodyStyle = "", DriveWheels = "";
        public string CurbWeight = "", WeightOnFront = "", WeightOnRear = "";
        public string CenterlineLength = "", VehicleWidth = "", Height = "", Wheelbase = "", FrontOverhang = "";
        public string FrontTrack = "", RearTrack = "";
        public string HeightFrontBumperTop = "", HeightRearBumperTop = "", HeightBaseWindshield = "";
        public string StabilityRatio = "", CgHeight = "", StabilityTrackWidth = "";
    }

    private static List<Row> LoadRows()
    {
        var asm = System.Reflection.Assembly.GetExecutingAssembly();
        using var stream = asm.GetManifestResourceStream("DataProvider.Resources.ASLite25_ASLite25.csv");
        // A missing resource yields an empty table rather than an exception, so lookups return
        // empty lists and GetSpec returns null.
        if (stream == null) return new List<Row>();
        using var reader = new StreamReader(stream);
        return ParseCsv(reader.ReadToEnd());
    }

    private static List<Row> ParseCsv(string text)
    {
        var lines = text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
        // An empty text or a header with no data lines produces no rows.
        if (lines.Length < 2) return new List<Row>();

        // Column map from the header row, matched case-insensitively.
        var header = Split(lines[0]);
        var colMap = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        // If two header cells share a name, ignoring case, the later column index overwrites the
        // earlier one.
        for (int i = 0; i < header.Length; i++) colMap[header[i]] = i;

        // F returns "" when the header lacks the key or when the row is shorter than that column
        // index, so ragged rows never throw.
        string F(string[] cols, string key)
        {
            if (!colMap.TryGetValue(key, out var idx) || idx >= cols.Length) return "";
            return cols[idx].Trim();
        }

        var result = new List<Row>();
        for (int li = 1; li < lines.Length; li++)
        {
            if (string.IsNullOrWhiteSpace(lines[li])) continue;
            var cols = Split(lines[li]);
            var mfr = F(cols, "Manufacturer");
            if (string.IsNullOrWhiteSpace(mfr)) continue;
            // A row is skipped when STARTYEAR is not an integer or is 0; ENDYEAR only has to
            // parse, so an ENDYEAR of 0 keeps the row but no positive year can then match it.
            if (!int.TryParse(F(cols, "STARTYEAR"), out var startY) || startY == 0) continue;
            if (!int.TryParse(F(cols, "ENDYEAR"), out var endY)) continue;

            result.Add(new Row
            {
                Manufacturer = mfr, StartYear = startY, EndYear = endY,
                Model = F(cols, "MODEL"),
                FrontTireSize = F(cols, "FrontTireSize"), RearTireSize = F(cols, "RearTireSize"),
                NumberOfDoors = F(cols, "NumberofDoors"), BodyStyle = F(cols, "BodyStyle"), DriveWheels = F(cols, "DRIVEWHL"),
                CurbWeight = F(cols, "CurbWeight"), WeightOnFront = F(cols, "WeightonFront"), WeightOnRear = F(cols, "WeightonRear"),
                CenterlineLength = F(cols, "CenterlineLength"), VehicleWidth = F(cols, "VehicleWidth"), Height = F(cols, "Height"),
                Wheelbase = F(cols, "Wheelbase"), FrontOverhang = F(cols, "FrontOverhang"),
                FrontTrack = F(cols, "FrontTrack"), RearTrack = F(cols, "RearTrack"),
                HeightFrontBumperTop = F(cols, "HeightFrontBumperTop"), HeightRearBumperTop = F(cols, "HeightRearBumperTop"),
                HeightBaseWindshield = F(cols, "HeightBaseWindshield"),
                StabilityRatio = F(cols, "StabilityRatio"), CgHeight = F(cols, "CG_Height"), StabilityTrackWidth = F(cols, "StabilityTrackWidth")
            });
        }
        return result;
    }

    /// <summary>
    /// This splits on every comma and only then strips surrounding quotes, so a field must not
    /// contain a comma. A quoted value such as "A, B" would become two fields and shift every later
    /// column.
    /// </summary>
    private static string[] Split(string line) =>
        line.Split(',').Select(f => f.Trim().Trim('"')).ToArray();

    /// <summary>
    /// Example: a row with StartYear 2010 and EndYear 2014 matches years 2010 through 2014, so
    /// GetMakes(2012) includes its manufacturer. Distinct keeps the first spelling it sees, and the
    /// sort uses the default culture-aware string order.
    /// </summary>
    public static List<string> GetMakes(int year) =>
        _rows.Value.Where(r => year >= r.StartYear && year <= r.EndYear)
            .Select(r => r.Manufacturer).Where(m => !string.IsNullOrWhiteSpace(m))
            .Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(m => m).ToList();

    public static List<string> GetModels(int year, string make) =>
        _rows.Value.Where(r => year >= r.StartYear && year <= r.EndYear && string.Equals(r.Manufacturer, make, StringComparison.OrdinalIgnoreCase))
            .Select(r => r.Model).Where(m => !string.IsNullOrWhiteSpace(m))
            .Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(m => m).ToList();

    /// <summary>
    /// If several rows cover the same year, make and model, the first one in file order wins.
    /// </summary>
    public static VehicleLiteSpec? GetSpec(int year, string make, string model)
    {
        var r = _rows.Value.FirstOrDefault(row => year >= row.StartYear && year <= row.EndYear
            && string.Equals(row.Manufacturer, make, StringComparison.OrdinalIgnoreCase)
            && string.Equals(row.Model, model, StringComparison.OrdinalIgnoreCase));
        if (r == null) return null;

        return new VehicleLiteSpec
        {
            Manufacturer = r.Manufacturer, StartYear = r.StartYear, EndYear = r.EndYear, Model = r.Model,
            FrontTireSize = r.FrontTireSize, RearTireSize = r.RearTireSize, NumberOfDoors = r.NumberOfDoors,
            BodyStyle = r.BodyStyle, DriveWheels = r.DriveWheels,
            CurbWeight = r.CurbWeight, WeightOnFront = r.WeightOnFront, WeightOnRear = r.WeightOnRear,
            CenterlineLength = r.CenterlineLength, VehicleWidth = r.VehicleWidth, Height = r.Height,
            Wheelbase = r.Wheelbase, FrontOverhang = r.FrontOverhang,
            FrontTrack = r.FrontTrack, RearTrack = r.RearTrack,
            HeightFrontBumperTop = r.HeightFrontBumperTop, HeightRearBumperTop = r.HeightRearBumperTop,
            HeightBaseWindshield = r.HeightBaseWindshield,
            StabilityRatio = r.StabilityRatio, CgHeight = r.CgHeight, StabilityTrackWidth = r.StabilityTrackWidth
        };
    }
}
