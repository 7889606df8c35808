/*
 * Keeps the app's release history as hard-coded data: a record describes one version with its
 * display strings and note lines, and a static class holds every entry in an array written newest
 * first. A property exposes the newest entry by reading the array's first slot. Nothing here
 * parses or sorts the entries, so both the display order and what Latest returns depend on the
 * order in which the entries are written.
 */
namespace DALRIRA.Features.ReleaseNotes;
/// <summary>
/// Version and Date are free text shown as written; this code never parses or compares them, so a
/// Date may be a month and year or a label, and versions are not sorted by number. Notes holds one
/// sentence or short paragraph per element. As a record, the type gets value equality over its
/// members, but the Notes array is compared by reference, not by its contents.
/// </summary>
public record ReleaseEntry(string Version, string Date, string[] Notes);

/// <summary>
/// Never instantiated; all of its data lives in the Releases field, which the runtime initializes
/// before it is first read.
/// </summary>
public static class ReleaseNotesData
{
    /// <summary>
    /// Evaluated on every access from index 0, so the first array element must stay the newest
    /// release, and reordering the entries changes what this returns. If the array were empty,
    /// reading this would throw IndexOutOfRangeException.
    /// </summary>
    public static ReleaseEntry Latest => Releases[0];

    /// <summary>
    /// readonly only stops the field from being reassigned: the array's slots and each Notes array
    /// can still be replaced at run time, which would also change Latest. A new release belongs at
    /// the top of this list. Each entry's notes are built with a collection expression, and the
    /// trailing comma after the last note, present in some entries and absent in others, has no
    /// effect.
    /// </summary>
    public static readonly ReleaseEntry[] Releases =
    [
        new ReleaseEntry("v1.0.2", "November 2026",
        [
            "Fixed an issue where some users saw an error message when the update notification appeared, and clicking Update did nothing. This was most likely to happen on slower or unreliable internet connections.",
            "Fixed a stray character that was appearing in the 360 degree Momentum calculator title in the navigation menu.",
        ]),

        new ReleaseEntry("v1.0.1", "November 2026",
        [
            "The Airborne Velocity calculator now uses simple dropdown menus to choose the landing height and the takeoff slope, instead of the previous selection buttons.",
            "The Airborne Speed Fall and Airborne Velocity Fall calculators now use the same dropdown menus, so you can choose whether the vehicle lands higher or lower and whether the takeoff point is uphill or downhill.",
            "The math behind the Airborne Speed Fall and Airborne Velocity Fall calculators was corrected to properly handle these different landing and takeoff combinations.",
        ]),

        new ReleaseEntry("v1.0.0", "October 2026",
        [
            "This is version 1.0.0, the first full release of the app. Thank you for being part of getting it to this point.",
            "The entire app has been reviewed and updated to meet established accessibility standards, so every calculator, the project wizard, and the saved variables panels can be used fully with a keyboard alone, work well with screen readers, and meet required color contrast levels.",
            "Dialog boxes, such as the update available message, now keep keyboard focus inside the dialog while it is open, return focus to where you were when it closes, and can be closed with the Escape key.",
            "Unused files that were never part of the app were removed to keep the installer smaller.",
        ]),

        new ReleaseEntry("v0.18.1", "September 2026",
        [
            "The Saved Solutions panel on the calculators page now shows every vehicle in the project, not just the one you have selected, each listed under its own vehicle heading with its saved variables underneath. This means a value saved while working on one vehicle can be seen and dragged in while working on another.",
            "Clicking Open Formula on a saved variable that belongs to a different vehicle now automatically switches the app to that vehicle first, both in the vehicle dropdown and behind the scenes, so the formula opens with the correct vehicle already selected.",
            "The Saved Variables panel on the Formula Suggestion page now also lists every vehicle in the project the same way.",
            "The Current vehicle label in these panels is now easier to read.",
        ]),

        new ReleaseEntry("v0.18.0", "September 2026",
        [
            "Formula Suggestion has been rebuilt on a new foundation for linking calculators together. Each solved result now shows a provenance breakdown tracing exactly which known values and earlier results were used to reach it, and a new node graph view lets you see visually how your known values connect to the formulas you can solve.",
            "Formula Suggestion now includes a Saved Variables panel right on the page, so you can add any variable you already saved to your known values without leaving the screen.",
            "Formula Suggestion results can now open directly in a linked calculator tab with the correct values already filled in, the same linked tab behavior already used elsewhere in the app.",
            "Every calculator page now shows a short, plain language description right below its title, explaining what the calculator does and when to use it.",
            "The Grade calculator's plus or minus sign selector has been moved into the main input card alongside Rise and Run.",
            "The home page no longer automatically reopens your last project and vehicle on startup, so the app always starts on a clean, blank state.",
            "General style updates throughout the app, including improved color contrast for accessibility.",
        ]),

        new ReleaseEntry("v0.17.11", "September 2026",
        [
            "Fixed a rare case where a genuine update could be missed at startup with no way to tell why. Update checks are now logged if they fail, and the app no longer trusts a cached copy of the update information. It always asks the server for the latest version.",
            "Combined Speed now lets you choose whether each surface adds to or subtracts from the speed under the radical. You can chain multiple surfaces together with Add Another Surface, and each new surface picks up automatically where the previous one left off. The step by step breakdown and DVI Report export are updated to cover every surface.",
        ]),

        new ReleaseEntry("v0.17.10", "September 2026",
        [
            "The app window now always opens maximized to fill your screen, regardless of your monitor's resolution.",
            "Calculators now detect physically impossible inputs, such as a negative value under a square root, and show a clear explanation instead of an incorrect or crashing result. This guard was added across every affected calculator, including Airborne, 360 degree Momentum, Critical Speed, Searle, Combined Speed, Kinetic Energy, Time, and Vector Sum Analysis.",
            "The Coefficient of Friction Adjustments calculator now includes two more formulas built directly in, Drag Sled Testing (f = F / W) and Skid Testing (f = s squared / (30 x d)), using the same multi distance 5%/10% cluster selection used by the standalone Skid Testing calculator.",
            "The Skid Testing calculator's input fields were redesigned with clearer Speed and Distance labels stacked vertically instead of a single inline row."
        ]),

        new ReleaseEntry("v0.17.9", "September 2026",
        [
            "The automatic updater is now completely self cleaning. Any temporary files it uses while installing an update are automatically removed the next time the app starts, so nothing is left behind on your computer."
        ]),

        new ReleaseEntry("v0.17.8", "September 2026",
        [
            "Fixed a rare case where the automatic updater could fail without reopening the app or leaving any record of what went wrong. It now always logs update failures and always reopens the app afterward, no matter what happens during the update."
        ]),

        new ReleaseEntry("v0.17.7", "September 2026",
        [
            "Fixed an issue where the automatic updater could report success without the new version actually being installed, leaving the app on the old version and showing the update prompt again. The updater now verifies the install actually took effect and retries once automatically if it didn't."
        ]),

        new ReleaseEntry("v0.17.6", "September 2026",
        [
            "Small fixes to the automatic updater."
        ]),

        new ReleaseEntry("v0.17.5", "September 2026",
        [
            "Small visual style updates."
        ]),

        new ReleaseEntry("v0.17.4", "September 2026",
        [
            "Added a New Project button on the home page next to Continue Working, so you can jump straight to creating a new project."
        ]),

        new ReleaseEntry("v0.17.3", "September 2026",
        [
            "Renamed the Velocity Convert and Speed Convert menu items to MPH to FPS and FPS to MPH so it is clear which direction each calculator converts.",
            "Added a plus or minus sign option for the Track Width portion of the Radius of Circle calculator, matching the option already available for Lane Width.",
            "Fixed the unit labels on the Radius of Circle calculator. Middle Ordinate, Track Width, and Lane Width are measured in feet, so the labels now show ft instead of in.",
            "The 360 Momentum calculator now also lists P1x, P1y, P2x, P2y, Px, Py, and P in the Result section, not just v1, v2, V1, and V2."
        ]),

        new ReleaseEntry("v0.17.2", "September 2026",
        [
            "Fixed the Coefficient of Friction Adjustments calculator so each of its 9 solving methods now saves the correct formula to DVI Report, instead of every method saving the same one.",
            "Fixed several momentum calculators (Vehicle X and Y Momentum, Total Momentum Magnitude, Speed of each vehicle) so the formula and values saved to DVI Report now match what the calculator actually computed.",
            "Fixed the Apogee calculator so the launch angle is now included when the formula is saved to DVI Report.",
            "Fixed a handful of other calculators where the saved formula in DVI Report did not fully match the calculator, including General Momentum, 360 Momentum, PDOF, and Delta S for Vehicle 2.",
            "These fixes only affect what gets saved and shown in DVI Report. The calculators themselves work the same as before."
        ]),

        new ReleaseEntry("v0.17.1", "September 2026",
        [
            "Licensing is now tied to the machine, not the Windows user account. Once a machine is activated, every user account on that PC sees the app as licensed. IT only needs to activate once per computer.",
            "The installer now sets up the required permissions automatically, so license activation works correctly without needing to run the app as administrator.",
            "Fixed: Several calculators were rounding intermediate values during the step by step breakdown, which could introduce small errors. Intermediate values are no longer rounded, only the final result is truncated, matching standard reconstruction methodology.",
            "The Radius of Circle calculator now has a dropdown to choose between 3 solving methods.",
            "The 360 degree Momentum Combined calculator's step by step breakdown has been reordered and split into clearer individual steps.",
            "Fixed: The velocity and speed conversion formula (used in Velocity Convert, Speed Convert, CyneNia, and 360 degree Momentum Combined) now uses a more precise internal conversion factor, while still displaying 1.466 in the formula and step by step boxes.",
        ]),

        new ReleaseEntry("v0.17.0", "September 2026",
        [
            "The app now checks for updates automatically on launch. When a new version is available, an Update Available button appears in the navigation bar.",
            "Clicking Update now fully automates the update. The new version downloads, is verified, and installs itself, then the app closes and reopens on the new version. You'll see a single Windows permission prompt during installation, no other steps needed.",
            "Fixed: The version number shown in the navigation bar could fall out of sync with the actual installed version. It now always reflects the version that's actually running.",
        ]),

        new ReleaseEntry("v0.16.7", "September 2026",
        [
            "On the Saved Solutions sidebar, the Open Solution button is now labeled Open Formula.",
            "Fixed: Reopening a saved formula from the Saved Solutions sidebar after switching vehicles or restarting the app now correctly repopulates all of the original input values, instead of opening to a blank calculator.",
        ]),

        new ReleaseEntry("v0.16.6", "September 2026",
        [
            "You can now upload an activation file directly from the activation screen instead of pasting the key manually. Click Upload activation file and select the file your license key was delivered in.",
            "The step by step calculation breakdown in all calculators now shows intermediate values rounded to 2 decimal places, matching the precision of the final result.",
        ]),

        new ReleaseEntry("v0.16.5", "July 2026",
        [
            "A live license countdown timer now appears in the top right corner of the navigation bar, showing exactly how much time remains on your license in Days, Hours, Minutes, and Seconds. The color shifts from green to amber to red as the expiry date approaches.",
            "If your license expires while the app is open, the app will automatically lock and return to the activation screen once the grace period ends. No restart required.",
            "When a license key has expired, the activation screen now shows a clear banner explaining the key has expired, so you know to request a renewal rather than troubleshoot the key.",
            "Added a Request License Key button on the activation screen. Fill in your name, agency, email, phone, and address and the app sends the request directly without opening your email client.",
            "License key requests are limited to once per day per machine to prevent duplicate submissions.",
        ]),

        new ReleaseEntry("v0.16.3", "July 2026",
        [
            "The app now requires a license key to open.",
            "If you don't have a key, you'll see an activation screen when you first launch. Enter your license key there to continue.",
            "Your Machine Code is shown on the activation screen. Send it to Dorsabex++ to receive your key.",
            "Once activated, the key is stored on your machine and you won't need to enter it again.",
        ]),

        new ReleaseEntry("v0.16.0", "June 2026",
        [
            "When you save a variable, the full step by step calculation is now embedded in the save file. When you open the project in DVI Report, each formula shows the exact same breakdown you see in DVI Calcs.",
            "Fixed: Several formulas, including Coefficient of Friction, were displaying incorrect values in DVI Report because of a calculation mismatch. This is fully resolved and results now always match what DVI Calcs computed.",
            "DVI Report updated to version 1.0.2 to support the new step format.",
        ]),

        new ReleaseEntry("v0.15.3", "June 2026",
        [
            "Fixed: The Open in Reports button on the Projects page now reliably launches DVI Report. It was failing to open in certain environments.",
            "DVI Report header improvements. The report title and subtitle are now editable fields, and you can customize the header background color and text color directly from the Header tab.",
            "Fixed: Header background color was disappearing when exporting a report to PDF. It now prints correctly.",
        ]),

        new ReleaseEntry("v0.15.2", "June 2026",
        [
            "Fixed: Typing into any calculator input no longer shows a leading zero. Entering 15 now shows 15, not 015.",
            "Fixed: You can now start a value with a decimal point. Typing point seven five works directly without needing to type a zero first.",
        ]),

        new ReleaseEntry("v0.15.1", "June 2026",
        [
            "The Inline Momentum calculator now has a Collision Type selector. Choose Rear End or Head On and the formula, step by step breakdown, and result all update automatically to match.",
        ]),

        new ReleaseEntry("v0.15.0", "June 2026",
        [
            "Every calculator has been redesigned. Inputs are on the left, the result is on the right, so you can see your answer without scrolling.",
            "The step by step breakdown is now always visible as soon as you open a calculator. You no longer need to fill in all values before the steps appear.",
            "On any calculator that uses a Coefficient of Friction, a Calculate Coefficient of Friction button now appears right next to that field. Tap it to open the CoF calculator in a linked tab and send the result back automatically.",
            "On any calculator that uses a Grade input, a Calculate Grade button appears next to the field with the same linked tab behavior.",
            "New calculators added. Distance from Acceleration and Time, Distance from Initial Velocity and Time, Distance from Velocity, Distance from Initial Velocity and Acceleration, Distance from Initial or Final Velocity and Time, Time from Speed, and Time from Initial Velocity and Acceleration.",
            "New combined 360 degree Momentum calculator that solves for both vehicle speeds at the same time from a single set of post impact measurements.",
            "Inline Momentum calculator consolidated. The two separate pages, solve for V1 and solve for V2, have been combined into one.",
        ]),

        new ReleaseEntry("v0.14.2", "May 2026",
        [
            "Vehicle lookup is now powered by an offline database of over 14,000 vehicles spanning decades. No internet connection required.",
            "When creating or editing a vehicle, enter the year and the Make and Model fields become a live search. Just start typing and matching vehicles appear below.",
            "Make options are automatically filtered to only show manufacturers that made vehicles in the year you entered.",
            "Model options are filtered to only show models available from the selected manufacturer in that year.",
            "Selecting a model now loads a full set of vehicle specifications automatically, including curb weight, front and rear weight, length, width, height, wheelbase, track widths, CG height, stability ratio, tire sizes, drive wheels, body style, and more.",
            "VIN lookup now also attempts to match against the offline database for specs after decoding.",
            "Removed the external Canadian vehicle specifications service. All specs now come from the offline database.",
        ]),

        new ReleaseEntry("v0.13.29", "May 2026",
        [
            "Fixed: Results from many calculators were not exporting correctly to DVI Report. This has been corrected across more than 25 calculator pages, including Speed Combined, Velocity Combined, Kinetic Energy, Momentum, Circular Speed, Time, Airborne, Roll, Speed Components, Radius to Negotiate, and others.",
            "Fixed: When dragging a saved variable into a calculator input, the target field now shows a blue outline so you can clearly see where it will be dropped.",
            "Fixed: The app background was missing its gradient. It has been restored.",
            "Fixed: The version number shown in the navigation bar now reflects the correct version.",
            "Several small stability improvements.",
        ]),

        new ReleaseEntry("v0.13.28", "May 2026",
        [
            "Fixed: Several calculators could crash if certain input fields were left at zero. This affected the Coefficient of Friction (Accel, Dist, High Low) and Time calculators.",
            "Fixed: The Grade calculator was sharing values across different open tabs. Each tab now keeps its own independent values.",
            "Fixed: Adding a vehicle could sometimes crash if the vehicle's specifications were not found in the database.",
            "Fixed: Time and Distance, Speed from Kinetic Energy, Velocity from Kinetic Energy, and Velocity from Roll calculators could crash when entering zero or very small values.",
            "Fixed: Closing a linked formula tab now properly removes it rather than leaving it attached in the background.",
            "Fixed: Several screens could occasionally crash when navigating to them. These have been stabilized.",
            "Calculator input fields now highlight when you drag a saved variable over them.",
        ]),

        new ReleaseEntry("v0.13.4", "May 2026",
        [
            "Formula Suggestion redesigned. Your known variables and suggested formulas are now shown side by side so you no longer need to scroll back and forth between them.",
            "When you calculate a result, it is automatically added to your list of known values, unlocking additional formula suggestions right away.",
            "Formulas you have already solved are removed from the suggestion list to keep it focused.",
            "Each suggested formula now shows how many additional formulas become solvable after you use it, helping you plan your analysis.",
        ]),

        new ReleaseEntry("v0.13.3", "May 2026",
        [
            "The Projects page has been completely redesigned. All project details, vehicles, and people are now visible and editable from a single screen.",
            "Scene Information section removed. This feature was unused and has been cleaned up.",
            "The favorite (pin) button has been moved directly next to each formula's title for easier access.",
            "Home is now the first item in the navigation bar.",
            "New home page dashboard showing your active project, recently used projects, pinned formulas, app stats, and a rotating investigation tip.",
        ]),

        new ReleaseEntry("v0.12.7", "May 2026",
        [
            "Coefficient of Friction Adjustments calculator completed. All 9 formula variations are now available.",
            "The step by step solution breakdown updates automatically when you switch between formula variations.",
            "This calculator now supports saving variables, drag and drop input, and retains your values between sessions, matching the behavior of all other calculators.",
        ]),

        new ReleaseEntry("v0.12.6", "May 2026",
        [
            "You can now enter the number of occupants for each vehicle when creating a project.",
            "The number of people to add is automatically determined from the occupant counts you entered. No need to count manually.",
            "People are added in order and automatically assigned a seat position (Driver, Front Passenger, Rear Left, Rear Center, Rear Right, Other).",
            "Each person is automatically linked to their vehicle.",
            "Seat positions and vehicle assignments are shown on the review screen before you finalize the project.",
            "If you don't set occupant counts, the people step still works the same as before. Add as many or as few as you want.",
            "The standalone Add Vehicle and Add Person pages now also include occupant count and seat position fields.",
        ]),

        new ReleaseEntry("v0.11.5", "May 2026",
        [
            "Fixed: The version number in the navigation bar was not displaying correctly.",
            "New Custom Template Builder lets you create your own project templates with a name, description, incident type, vehicle count, and your choice of calculators from the full library.",
            "Your custom templates appear alongside the built in templates when starting a new project.",
            "Custom templates are saved and will still be there after closing and reopening the app.",
            "Custom templates can be deleted directly from the template picker. You will be asked to confirm before anything is removed.",
        ]),

        new ReleaseEntry("v0.10.8", "May 2026",
        [
            "Fixed: Incident type, notes, and report number were not being saved between app sessions.",
            "Fixed: People added to a project were being lost when the app was closed. They are now saved correctly.",
            "Fixed: Switching templates during project creation now properly clears any previously entered information.",
            "A vehicle count field has been added to case details, pre filled based on the template you selected.",
            "Fixed a display issue where the Start Blank button and template descriptions were not showing up correctly.",
            "Vehicle creation redesigned. Toggle between VIN lookup and manual entry. Selecting a trim automatically fills in the vehicle's specifications.",
            "Person creation redesigned. Sections are clearly organized with simple toggle buttons for yes or no fields like injury and seatbelt use.",
            "The project creation wizard now includes an optional step to add vehicles during setup.",
            "The project creation wizard now includes an optional step to add people during setup.",
            "All vehicles and people you add during the wizard are saved together when you finish creating the project.",
            "The final review step now shows all vehicles and people you added before you create the project.",
        ]),

        new ReleaseEntry("v0.10.0", "May 2026",
        [
            "Project creation is now a guided, multiple step wizard instead of a single form.",
            "Choose from 8 built in crash type templates. Rear End, Head On, Angle, Sideswipe, Pedestrian, Motorcycle, Rollover, and Single Vehicle. Each one automatically opens the calculators most relevant to that crash type.",
            "Tag each project with an incident type for easy identification at a glance.",
            "Add a report number to link a project to an external case file.",
            "Add case notes or a description to any project.",
            "All project details can be edited at any time after the project is created.",
        ]),

        new ReleaseEntry("v0.9.0", "May 2026",
        [
            "DVI Report integration. Calculator results and full step by step breakdowns now flow directly into DVI Report when you export.",
            "When importing into DVI Report, vehicle specifications from your project are automatically included.",
            "New Formula Suggestion tool. Enter any values you already know and the app will show you every formula that can be solved with those values.",
            "Fixed: Vehicle make and model were not saving correctly when entered manually.",
            "Version number now shown in the navigation bar.",
            "Release Notes page added.",
        ]),

        new ReleaseEntry("v0.6.0", "2025",
        [
            "Every calculator now shows a full step by step breakdown of how the result was calculated.",
            "Variable values are saved at the time of calculation so results can be reviewed and exported later.",
            "Formula Suggestion introduced. Enter your known values and see every formula the app can solve for you.",
        ]),

        new ReleaseEntry("v0.5.0", "2025",
        [
            "VIN lookup lets you enter a vehicle's VIN to automatically fill in the year, make, model, and trim using the NHTSA database.",
            "Vehicle specifications (curb weight, dimensions, wheelbase) are automatically filled in from the NHTSA database.",
            "Manual entry mode available for vehicles without a VIN.",
        ]),

        new ReleaseEntry("v0.4.0", "2025",
        [
            "Projects introduced. Organize your work by case and pick up where you left off across sessions.",
            "Projects are saved automatically and reloaded when you reopen the app.",
            "Each project can include multiple vehicles with full specification tracking.",
            "People and occupants can be added to a project, including injury and impairment details.",
            "The app automatically reopens your most recent project when launched.",
        ]),

        new ReleaseEntry("v0.3.0", "2025",
        [
            "Multiple calculators can now be open at the same time in separate tabs.",
            "Saved variables panel. Save any result and reuse it as an input in other calculators.",
            "Drag a saved variable directly into any calculator input field.",
        ]),

        new ReleaseEntry("v0.2.0", "2025",
        [
            "All 100+ calculators are now available, organized across 27 categories.",
            "Categories include Sliding Stop, Combined Speed, Kinematics, and Kinetic Energy and Work.",
            "Momentum categories include In Line, 360 degree, General, and Vector Sum Analysis.",
            "Categories include Airborne and Projectile, Critical Speed, and Grade and Superelevation.",
            "Categories include Center of Mass, PDOF, and Change in Velocity.",
            "Categories include Swerve to Avoid, Rollover, Motorcycle, and Pedestrian and Bicycle Projection.",
            "Categories include Radius, Searle, Angle and Grade Conversions, Coefficient of Friction, and Acceleration and Deceleration.",
        ]),

        new ReleaseEntry("v0.1.0", "Initial Release",
        [
            "Initial release of DVI Calcs.",
            "Core accident reconstruction calculators up and running.",
            "Calculators organized by category in the navigation.",
        ]),
    ];
}
