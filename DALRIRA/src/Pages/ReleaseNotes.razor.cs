/*
 * Renders a static release-history page by writing the render tree by hand in BuildRenderTree
 * instead of through a Razor template. The layout is a Bootstrap grid: a container, a row and one
 * full-width column holding a fixed heading and subtitle. Below them, one changelog block is
 * emitted for each release in ReleaseNotesData.Releases, showing its version, its date and a
 * bulleted list of its notes. The component has no parameters and no instance state of its own, so
 * what it shows depends only on that external list. It also holds a private static array of
 * ReleaseEntry records, listed newest version first.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DALRIRA.Pages
{
    /// <summary>
    /// The Route attribute lets the router render this component when the browser navigates to
    /// /ReleaseNotes; the template has no route parameters, so nothing may follow the path.
    /// </summary>
    [Route("/ReleaseNotes")]
    public class ReleaseNotes : ComponentBase
    {
        /// <summary>
        /// The framework calls this on every render and diffs the frames it produces against the
        /// previous render by sequence number. Each sequence number is a fixed literal tied to its
        /// place in the code, which is what the diff expects. The jumps from 12 to 14 and from 16
        /// to 18 are allowed, because the numbers only need to increase along the code, not be
        /// contiguous.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // This outer full-width container with vertical padding is the first of three wrapper
            // elements opened here; all three are closed together after the loop, so everything
            // below nests inside them.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-fluid py-4");
            // The Bootstrap row sits between the container and the column; a grid column gets its
            // expected spacing only inside a row.
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row");
            // The col-12 column spans the whole row, so the heading, the subtitle and every
            // changelog entry stack vertically as its children.
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-12");
            // AddMarkupContent inserts the string as raw HTML rather than as encoded text, which
            // is why the tag and its inline style take effect. Because the string is a literal
            // constant, no runtime value ever flows into this markup.
            builder.AddMarkupContent(6, "<h4 class=\"mb-1\" style=\"color:#fff; letter-spacing:2px; text-transform:uppercase; font-size:0.9rem;\">Release Notes</h4>");
            // This subtitle is also raw markup, so its muted class and reduced font size apply
            // directly; it renders once, above all releases, even when the release list is empty.
            builder.AddMarkupContent(7, "<p class=\"text-muted mb-4\" style=\"font-size:0.75rem;\">Version history for DVI Calcs</p>");

            // The loop walks the release list in whatever order ReleaseNotesData.Releases yields
            // it, writing one changelog block per entry. Each entry must expose Version, Date and
            // Notes. If the list is empty, only the heading and subtitle appear. The entry
            // elements carry no key, so the diff matches blocks by position: if a release is added
            // at the front, each later block is updated in place rather than moved.
            foreach (var release in DALRIRA.Features.ReleaseNotes.ReleaseNotesData.Releases)
            {
                // Every pass of the loop reuses the same sequence numbers. Blazor expects this,
                // because a sequence number marks a place in the code, not a particular instance.
                // The changelog-entry class, like the other changelog classes, has to be styled
                // elsewhere for the entry to look distinct.
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "changelog-entry");

                // The version label gets its own div so the changelog-version class can style it
                // separately from the date that follows it.
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "changelog-version");
                // AddContent treats the value as text and HTML-encodes it, so a version string
                // with angle brackets or ampersands shows literally instead of becoming markup.
                builder.AddContent(12, release.Version);
                builder.CloseElement();

                // The date sits in a sibling div after the version, not inside it; that is why the
                // version div is closed just before this one opens.
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "changelog-date");
                // The date is written as plain encoded text with no parsing or formatting, so
                // whatever wording the entry carries appears unchanged.
                builder.AddContent(16, release.Date);
                builder.CloseElement();

                // The list element is opened for every release, even one whose Notes has no items;
                // such a release renders an empty ul beneath its date.
                builder.OpenElement(18, "ul");
                builder.AddAttribute(19, "class", "changelog-items");
                // Notes are enumerated in their stored order, producing one list item each. Notes
                // must not be null, because a foreach over a null collection throws and stops the
                // whole page from rendering.
                foreach (var note in release.Notes)
                {
                    // All list items share sequence numbers 20 and 21. Without keys, changing the
                    // number of notes on a later render only adds or removes items at the end of
                    // the list and updates the rest in place.
                    builder.OpenElement(20, "li");
                    // Each note is added as encoded text rather than markup, so any characters
                    // that are special in HTML appear exactly as written and cannot inject tags.
                    builder.AddContent(21, note);
                    // Each list item is closed inside the inner loop, so the next note becomes a
                    // sibling item rather than a child of this one.
                    builder.CloseElement();
                }
                // This closes the ul. Every li was already closed inside the inner loop, so this
                // call pairs with the list opened above and with nothing else.
                builder.CloseElement();

                // This closes the changelog-entry div. Every element opened in the loop body is
                // matched before the next pass begins, so each release block is a sibling at the
                // same depth and never nested inside the previous block.
                builder.CloseElement();
            }

            // The three closes run in reverse order of opening: the column, then the row, then the
            // container. Removing or reordering one would leave the builder's element nesting
            // unbalanced, and later frames would land at the wrong depth.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Add new entries at the TOP
        private static readonly ReleaseEntry[] _releases = new ReleaseEntry[]
        {
            new("v0.16.5", "July 2026", new[]
            {
                "A live license countdown timer now appears in the top-right corner of the navigation bar, showing exactly how much time remains on your license in Days · HH:MM:SS format — color shifts from green to amber to red as the expiry date approaches",
                "If your license expires while the app is open, the app will automatically lock and return to the activation screen once the grace period ends — no restart required",
                "When a license key has expired, the activation screen now shows a clear banner explaining the key has expired, so you know to request a renewal rather than troubleshoot the key",
                "Added a 'Request License Key' button on the activation screen — fill in your name, agency, email, phone, and address, and the app sends the request directly without opening your email client",
                "License key requests are limited to once per day per machine to prevent duplicate submissions",
            }),
            new("v0.16.3", "July 2026", new[]
            {
                "The app now requires a license key to open",
                "If you don't have a key, you'll see an activation screen when you first launch — enter your license key there to continue",
                "Your Machine Code is shown on the activation screen; send it to Fabrikam Software to receive your key",
                "Once activated, the key is stored on your machine — you won't need to enter it again",
            }),
            new("v0.16.0", "June 2026", new[]
            {
                "When you save a variable, the full step-by-step calculation is now embedded in the save file — so when you open the project in DVI Report, each formula shows the exact same PEMDAS breakdown you see in DVI Calcs",
                "Fixed: Several formulas (including Coefficient of Friction) were displaying incorrect values in DVI Report due to a formula evaluation mismatch — this is fully resolved; results now always match what DVI Calcs computed",
                "DVI Report updated to version 1.0.2 to support the new step format",
            }),
            new("v0.15.3", "June 2026", new[]
            {
                "Fixed: The 'Open in Reports →' button on the Projects page now reliably launches DVI Report — it was failing to open in certain environments",
                "DVI Report header improvements: the report title and subtitle are now editable fields, and you can customize the header background color and text color directly from the Header tab",
                "Fixed: Header background color was disappearing when exporting a report to PDF — it now prints correctly",
            }),
            new("v0.15.2", "June 2026", new[]
            {
                "Fixed: Typing into any calculator input no longer shows a leading zero — entering '15' now shows '15', not '015'",
                "Fixed: You can now start a value with a decimal point — typing '.75' works directly without needing to type a zero first",
            }),
            new("v0.15.1", "June 2026", new[]
            {
                "The Inline Momentum calculator now has a Collision Type selector — choose 'Rear End' or 'Head On' and the formula, step-by-step breakdown, and result all update automatically to match",
            }),
            new("v0.15.0", "June 2026", new[]
            {
                "Every calculator has been redesigned — inputs are on the left, the result is on the right, so you can see your answer without scrolling",
                "The step-by-step breakdown is now always visible as soon as you open a calculator — you no longer need to fill in all values before the steps appear",
                "On any calculator that uses a Coefficient of Friction, a 'Calculate Coefficient of Friction' button now appears right next to that field — tap it to open the CoF calculator in a linked tab and send the result back automatically",
                "On any calculator that uses a Grade input, a 'Calculate Grade' button appears next to the field — same linked-tab behavior",
                "New calculators added: Distance from Acceleration & Time, Distance from Initial Velocity & Time, Distance from Velocity, Distance from Initial Velocity & Acceleration, Distance from Initial/Final Velocity & Time, Time from Speed, and Time from Initial Velocity & Acceleration",
                "New combined 360° Momentum calculator — solve for both vehicle speeds at the same time from a single set of post-impact measurements",
                "Inline Momentum calculator consolidated — the two separate pages (solve for V1, solve for V2) have been combined into one",
            }),
            new("v0.14.2", "May 2026", new[]
            {
                "Vehicle lookup is now powered by an offline database of over 14,000 vehicles spanning decades — no internet connection required",
                "When creating or editing a vehicle, enter the year and the Make and Model fields become a live search — just start typing and matching vehicles appear below",
                "Make options are automatically filtered to only show manufacturers that made vehicles in the year you entered",
                "Model options are filtered to only show models available from the selected manufacturer in that year",
                "Selecting a model now loads a full set of vehicle specifications automatically — including curb weight, front and rear weight, length, width, height, wheelbase, track widths, CG height, stability ratio, tire sizes, drive wheels, body style, and more",
                "VIN lookup now also attempts to match against the offline database for specs after decoding",
                "Removed the external Canadian vehicle specifications service — all specs now come from the offline database",
            }),
            new("v0.13.29", "May 2026", new[]
            {
                "Fixed: Results from many calculators were not exporting correctly to DVI Report — this has been corrected across more than 25 calculator pages, including Speed Combined, Velocity Combined, Kinetic Energy, Momentum, Circular Speed, Time, Airborne, Roll, Speed Components, Radius to Negotiate, and others",
                "Fixed: When dragging a saved variable into a calculator input, the target field now shows a blue outline so you can clearly see where it will be dropped",
                "Fixed: The app background was missing its gradient — it has been restored",
                "Fixed: The version number shown in the navigation bar now reflects the correct version",
                "Several internal stability improvements",
            }),
            new("v0.13.28", "May 2026", new[]
            {
                "Fixed: Several calculators could crash if certain input fields were left at zero — affected Coefficient of Friction (Accel, Dist, Hi-Lo) and Time calculators",
                "Fixed: The Grade calculator was sharing values across different open tabs — each tab now keeps its own independent values",
                "Fixed: Adding a vehicle could sometimes crash if the vehicle's specifications were not found in the database",
                "Fixed: Time-Distance, Speed from Kinetic Energy, Velocity from Kinetic Energy, and Velocity from Roll calculators could crash when entering zero or very small values",
                "Fixed: Closing a sub-formula tab now properly removes it rather than leaving it attached in the background",
                "Fixed: Several screens could occasionally crash when navigating to them — these have been stabilized",
                "Calculator input fields now highlight when you drag a saved variable over them",
            }),
            new("v0.13.4", "May 2026", new[]
            {
                "Formula Suggestion redesigned — your known variables and suggested formulas are now shown side-by-side so you no longer need to scroll back and forth between them",
                "When you calculate a result, it is automatically added to your list of known values — unlocking additional formula suggestions right away",
                "Formulas you have already solved are removed from the suggestion list to keep it focused",
                "Each suggested formula now shows how many additional formulas become solvable after you use it, helping you plan your analysis",
            }),
            new("v0.13.3", "May 2026", new[]
            {
                "The Projects page has been completely redesigned — all project details, vehicles, and people are now visible and editable from a single screen",
                "Scene Information section removed — this feature was unused and has been cleaned up",
                "The favorite (pin) button has been moved directly next to each formula's title for easier access",
                "Home is now the first item in the navigation bar",
                "New home page dashboard — shows your active project, recently used projects, pinned formulas, app stats, and a rotating investigation tip",
            }),
            new("v0.12.7", "May 2026", new[]
            {
                "Coefficient of Friction Adjustments calculator completed — all 9 formula variations are now available",
                "The step-by-step solution breakdown updates automatically when you switch between formula variations",
                "This calculator now supports saving variables, drag-and-drop input, and retains your values between sessions — matching the behavior of all other calculators",
            }),
            new("v0.12.6", "May 2026", new[]
            {
                "You can now enter the number of occupants for each vehicle when creating a project",
                "The number of people to add is automatically determined from the occupant counts you entered — no need to count manually",
                "People are added in order and automatically assigned a seat position (Driver, Front Passenger, Rear Left, Rear Center, Rear Right, Other)",
                "Each person is automatically linked to their vehicle",
                "Seat positions and vehicle assignments are shown on the review screen before you finalize the project",
                "If you don't set occupant counts, the people step still works the same as before — add as many or as few as you want",
                "The standalone Add Vehicle and Add Person pages now also include occupant count and seat position fields",
            }),
            new("v0.11.5", "May 2026", new[]
            {
                "Fixed: The version number in the navigation bar was not displaying correctly",
                "New: Custom Template Builder — create your own project templates with a name, description, incident type, vehicle count, and your choice of calculators from the full library",
                "Your custom templates appear alongside the built-in templates when starting a new project",
                "Custom templates are saved and will still be there after closing and reopening the app",
                "Custom templates can be deleted directly from the template picker — you will be asked to confirm before anything is removed",
            }),
            new("v0.10.8", "May 2026", new[]
            {
                "Fixed: Incident type, notes, and report number were not being saved between app sessions",
                "Fixed: People added to a project were being lost when the app was closed — they are now saved correctly",
                "Fixed: Switching templates during project creation now properly clears any previously entered information",
                "A vehicle count field has been added to case details, pre-filled based on the template you selected",
                "Fixed a display issue where the Start Blank button and template descriptions were not showing up correctly",
                "Vehicle creation redesigned — toggle between VIN lookup and manual entry; selecting a trim automatically fills in the vehicle's specifications",
                "Person creation redesigned — sections are clearly organized with simple toggle buttons for yes/no fields like injury and seatbelt use",
                "The project creation wizard now includes an optional step to add vehicles during setup",
                "The project creation wizard now includes an optional step to add people during setup",
                "All vehicles and people you add during the wizard are saved together when you finish creating the project",
                "The final review step now shows all vehicles and people you added before you create the project",
            }),
            new("v0.10.0", "May 2026", new[]
            {
                "Project creation is now a guided multi-step wizard instead of a single form",
                "Choose from 8 built-in crash-type templates — Rear-End, Head-On, Angle, Sideswipe, Pedestrian, Motorcycle, Rollover, and Single Vehicle — each one automatically opens the calculators most relevant to that crash type",
                "Tag each project with an incident type for easy identification at a glance",
                "Add a report number to link a project to an external case file",
                "Add case notes or a description to any project",
                "All project details can be edited at any time after the project is created",
            }),
            new("v0.9.0", "May 2026", new[]
            {
                "DVI Report integration — calculator results and full step-by-step breakdowns now flow directly into DVI Report when you export",
                "When importing into DVI Report, vehicle specifications from your project are automatically included",
                "New Formula Suggestion tool — enter any values you already know and the app will show you every formula that can be solved with those values",
                "Fixed: Vehicle make and model were not saving correctly when entered manually",
                "Version number now shown in the navigation bar",
                "Release Notes page added",
            }),
            new("v0.6.0", "2025", new[]
            {
                "Every calculator now shows a full step-by-step breakdown of how the result was calculated",
                "Variable values are saved at the time of calculation so results can be reviewed and exported later",
                "Formula Suggestion introduced — enter your known values and see every formula the app can solve for you",
            }),
            new("v0.5.0", "2025", new[]
            {
                "VIN lookup — enter a vehicle's VIN to automatically fill in the year, make, model, and trim using the NHTSA database",
                "Vehicle specifications (curb weight, dimensions, wheelbase) are automatically filled in from the NHTSA database",
                "Manual entry mode available for vehicles without a VIN",
            }),
            new("v0.4.0", "2025", new[]
            {
                "Projects introduced — organize your work by case and pick up where you left off across sessions",
                "Projects are saved automatically and reloaded when you reopen the app",
                "Each project can include multiple vehicles with full specification tracking",
                "People and occupants can be added to a project, including injury and impairment details",
                "The app automatically reopens your most recent project when launched",
            }),
            new("v0.3.0", "2025", new[]
            {
                "Multiple calculators can now be open at the same time in separate tabs",
                "Saved variables panel — save any result and reuse it as an input in other calculators",
                "Drag a saved variable directly into any calculator input field",
            }),
            new("v0.2.0", "2025", new[]
            {
                "All 100+ calculators now available, organized across 27 categories",
                "Sliding Stop, Combined Speed, Kinematics, Kinetic Energy & Work",
                "Momentum — In-Line, 360°, General, Vector Sum Analysis",
                "Airborne & Projectile, Critical Speed, Grade & Superelevation",
                "Center of Mass, PDOF, Change in Velocity (CyneNia)",
                "Swerve to Avoid, Rollover, Motorcycle, Pedestrian & Bicycle Projection",
                "Radius, Searle, Angle & Grade Conversions, Coefficient of Friction, Acceleration & Deceleration",
            }),
            new("v0.1.0", "Initial Release", new[]
            {
                "Initial release of DVI Calcs",
                "Core accident reconstruction calculators up and running",
                "Calculators organized by category in the navigation",
            }),
        };

        /// <summary>
        /// This is a positional record, so the language supplies a constructor taking Version, Date
        /// and Notes in that order, init-only properties, and value-based equality. The
        /// target-typed new calls in the array above use that constructor. The properties cannot be
        /// reassigned, but Notes is an array, so its elements can still be changed through it.
        /// Likewise, static readonly on the array field fixes only the array reference, not its
        /// elements.
        /// </summary>
        private record ReleaseEntry(string Version, string Date, string[] Notes);
    }
}
