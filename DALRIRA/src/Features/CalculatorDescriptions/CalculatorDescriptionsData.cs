/*
 * Holds a fixed table that maps each calculator's display title to a plain-language explanation of
 * what it computes, plus a lookup that turns a title into its text. The table is a static field
 * built once, when the class is first used. Every caller shares that one instance, and no setup
 * call is needed before Get. Lookups match strings exactly, so a title must match its key
 * character for character, including capitalization and symbols such as the degree sign in the
 * 360° entry.
 */
namespace DALRIRA.Features.CalculatorDescriptions;

/// <summary>
/// Static only: there is no instance state, and both members are reached through the type name.
/// </summary>
public static class CalculatorDescriptionsData
{
    /// <summary>
    /// Keys are calculator titles and values are their descriptions. The initializer uses the [key]
    /// = value form, which goes through the indexer setter. A title listed twice would therefore
    /// keep the later text rather than throw during type initialization. The default string
    /// comparer is ordinal and case-sensitive. For example, the keys for the sliding-stop speed and
    /// sliding-stop velocity entries differ in capitalization, and each lookup must use that
    /// entry's own casing. Mph and feet-per-second variants of the same calculation are separate
    /// keys with their own text.
    /// </summary>
    public static readonly Dictionary<string, string> Descriptions = new()
    {
        ["Acceleration / Deceleration Rate"] = "Calculates how quickly a vehicle was speeding up or slowing down, expressed in feet per second squared. Based on surface friction and gravity. Used as an input in time, distance, and speed formulas when acceleration or braking rate is needed.",
        ["Coefficient of Friction from Distance and Time"] = "Calculates friction when you measured how far a vehicle traveled and how long it took to stop.",
        ["Coefficient of Friction from Acceleration Test"] = "Calculates friction from a vehicle's measured speed change over a known time. Used when you ran a controlled acceleration or brake test with a decelerometer.",
        ["Apogee"] = "Calculates the maximum height reached by a person or object thrown during a crash. Used in pedestrian or vault type impacts to understand the arc of the trajectory.",
        ["Coefficient of Friction from Deceleration Rate"] = "Calculates friction directly from a known deceleration rate, such as one read from an accelerometer. Simple one step conversion.",
        ["Coefficient of Friction from Pull Test"] = "Calculates friction by dividing the average pull force by the sled weight. The most direct field method, you drag a weighted sled across the surface and record the force needed.",
        ["Coefficient of Friction Calculations"] = "Adjusts a measured friction value to account for road grade, brake efficiency, or differences in friction at each wheel. Used when the road is not level or when braking was not uniform across all four wheels.",
        ["Coefficient of Friction from Hi / Lo Speed Test"] = "Calculates friction using two speed readings taken during a deceleration test, one at the start and one partway through. Reduces error compared to measuring from a full stop.",
        ["Center of Mass - Longitudinal Rear"] = "Calculates how far rearward from the rear axle the vehicle's center of gravity is located. Used in rollover and weight transfer analysis.",
        ["Center of Mass - Longitudinal Front"] = "Calculates how far forward from the front axle the vehicle's center of gravity is located. Used in rollover and weight transfer analysis.",
        ["Center of Mass - Lateral Right"] = "Calculates how far right of the vehicle's centerline its center of gravity sits. Used in rollover and tipping analysis.",
        ["Center of Mass - Lateral Left"] = "Calculates how far left of the vehicle's centerline its center of gravity sits. Used in rollover and tipping analysis.",
        ["Delta-S Vehicle 1"] = "Calculates how much Vehicle 1's speed changed during the collision, based on how far it traveled after impact and the friction it slid against. Results in miles per hour. Used to assess crash severity for occupant injury analysis.",
        ["CyneNia Vehicle 1"] = "Calculates how much Vehicle 1's speed changed during the collision, based on how far it traveled after impact and the friction it slid against. Results in feet per second. Used to assess crash severity for occupant injury analysis.",
        ["Delta-S Vehicle 2 (from Velocity)"] = "Calculates the speed change experienced by Vehicle 2, using Vehicle 1's speed change in feet per second and the weights of both vehicles. Based on conservation of momentum. Results in miles per hour.",
        ["Delta-S Vehicle 2 (from Speed)"] = "Calculates the speed change experienced by Vehicle 2, using Vehicle 1's speed change and the weights of both vehicles. Based on conservation of momentum. Results in miles per hour.",
        ["CyneNia Vehicle 2 (from Speed)"] = "Calculates Vehicle 2's speed change using Vehicle 1's speed change in miles per hour and the weights of both vehicles. Results in feet per second.",
        ["CyneNia Vehicle 2 (from Velocity)"] = "Calculates Vehicle 2's speed change directly from Vehicle 1's speed change in feet per second and the weights of both vehicles. Results in feet per second.",
        ["Skid Testing"] = "Calculates friction from a controlled test skid. Uses the test vehicle's speed and skid distance to produce a friction value. Includes cluster analysis to confirm that multiple test runs are consistent with each other.",
        ["PDOF Vehicle 1 (Velocity)"] = "Calculates the Principal Direction of Force for Vehicle 1, the angle at which the crash force was applied to the vehicle. Derived from momentum vectors using feet per second values. Used in collision diagram documentation.",
        ["PDOF Vehicle 1 (Speed)"] = "Calculates the Principal Direction of Force for Vehicle 1, the angle at which the crash force was applied to the vehicle. Derived from momentum vectors using mph values. Used in collision diagram documentation.",
        ["PDOF Vehicle 2 (Velocity)"] = "Calculates the Principal Direction of Force for Vehicle 2, the angle at which the crash force was applied to the vehicle, using feet per second values. Used in collision diagram documentation.",
        ["PDOF Vehicle 2 (Speed)"] = "Calculates the Principal Direction of Force for Vehicle 2, the angle at which the crash force was applied to the vehicle, using mph values. Used in collision diagram documentation.",
        ["Momentum Resultant Y"] = "Adds the left and right momentum from both vehicles to get the combined post impact value in that direction.",
        ["Momentum Resultant X"] = "Adds the forward and backward momentum from both vehicles to get the combined post impact value in that direction.",
        ["Lean Angle"] = "Calculates how far a motorcycle must lean to navigate a curve at a given speed. If the required lean angle is physically impossible, the motorcycle would have lost control at that speed.",
        ["Critical Speed (Speed)"] = "Calculates the minimum speed a vehicle was traveling to leave curved yaw marks, the side slip tire marks caused by hard cornering. Based on the arc radius and surface friction. Results in mph.",
        ["Critical Speed (Velocity)"] = "Calculates the minimum speed a vehicle was traveling to leave curved yaw marks, the side slip tire marks caused by hard cornering. Based on the arc radius and surface friction. Results in feet per second.",
        ["Lateral Friction Equation (Velocity)"] = "Calculates the amount of sideways friction required for a motorcycle to hold its line through a curve at a given speed. If the required friction exceeds what the surface can provide, the bike would have slid out. Results in feet per second.",
        ["Lateral Friction Equation (Speed)"] = "Calculates the amount of sideways friction required for a motorcycle to hold its line through a curve at a given speed. If the required friction exceeds what the surface can provide, the bike would have slid out. Results in mph.",
        ["Convert Velocity (fps) to Speed (mph)"] = "Converts feet per second back to miles per hour. Used to report a result in a format that is easier to read and testify to.",
        ["Convert Speed (mph) to Velocity (fps)"] = "Converts a speed in miles per hour to feet per second. Many physics formulas require fps, so this is a quick unit conversion step before plugging the value into another calculator.",
        ["Speed of vehicle sliding to a stop"] = "Calculates how fast a vehicle was going based on its skid mark length and the friction of the surface. If a vehicle braked hard and left skid marks, this tells you the minimum speed at the start of braking.",
        ["Velocity of Vehicle Sliding to a Stop"] = "Same as the sliding stop speed calculation, but the result is in feet per second instead of miles per hour. Used when the answer needs to feed into another formula that requires fps.",
        ["Kinetic Energy (Speed/Weight)"] = "Calculates the energy a vehicle carries based on its weight and speed in mph. More convenient for typical field measurements than using mass and velocity directly.",
        ["Kinetic Energy (Mass/Velocity)"] = "Calculates the energy a vehicle carries based on its mass and speed in fps. Used in energy methods of reconstruction when analyzing damage or when skid evidence is limited.",
        ["Speed with KE and Weight"] = "Calculates speed when the vehicle's kinetic energy and weight are known. Used in energy based reconstruction methods when skid evidence alone is not enough.",
        ["Velocity with KE and Weight"] = "Calculates speed when the vehicle's kinetic energy and weight are known. Used in energy based reconstruction methods when skid evidence alone is not enough. Results in feet per second.",
        ["Work (Sliding Work Energy)"] = "Calculates the energy absorbed as a vehicle slides to a stop through friction. Used to account for the energy spent getting from the point of impact to the final rest position.",
        ["Work"] = "Calculates the work done by any force acting over a distance. General energy calculation used when analyzing a specific phase of the crash.",
        ["Distance from Velocity, Friction and Time"] = "Calculates total distance when a vehicle starts at a known speed in feet per second and slows using surface friction over a period of time. Accounts for both the initial motion and the deceleration from friction.",
        ["Distance from Velocity, Acceleration and Time"] = "Calculates total distance when a vehicle starts at a known speed and changes speed over a period of time. Accounts for both the initial motion and the acceleration or braking.",
        ["Inline Momentum"] = "Calculates the unknown pre impact speed of one vehicle in a straight line collision using the weights and post impact speeds of both vehicles. Supports rear end collisions, vehicles moving the same direction, and head on collisions, vehicles moving toward each other.",
        ["Critical Speed with Superelevation (Speed)"] = "Same as Critical Speed but accounts for the road's bank angle. Used on curved ramps or banked turns. Results in mph.",
        ["Critical Speed with Superelevation (Velocity)"] = "Same as Critical Speed but accounts for the road's bank angle. Used on curved ramps or banked turns. Results in feet per second.",
        ["Impact Momentum V2 X (Velocity)"] = "Calculates the forward and backward momentum component of Vehicle 2 at the moment of impact, using feet per second.",
        ["Impact Momentum V2 X (Speed)"] = "Calculates the forward and backward momentum component of Vehicle 2 at the moment of impact, using mph.",
        ["Combined Speed"] = "Used when a vehicle skidded across two or more surfaces with different friction values, for example, from dry pavement onto wet pavement or gravel. Combines all the individual segments into a single pre braking speed in mph.",
        ["Combined Velocity"] = "Used when a vehicle skidded across two or more surfaces with different friction values, for example, from dry pavement onto wet pavement or gravel. Combines all the individual segments into a single pre braking speed in feet per second.",
        ["Minimum Speed (Searle)"] = "Gives the lowest possible impact speed consistent with the throw distance. Results in mph. Used to establish a lower bound.",
        ["Maximum Speed (Searle)"] = "Gives the highest possible impact speed consistent with the pedestrian's throw distance. Results in mph. Used to establish an upper bound.",
        ["Minimum Velocity (Searle)"] = "Gives the lowest possible impact speed consistent with the throw distance. Results in feet per second. Used to establish a lower bound.",
        ["Maximum Velocity (Searle)"] = "Gives the highest possible impact speed consistent with the pedestrian's throw distance. Results in feet per second. Used to establish an upper bound.",
        ["Speed Angle (Searle)"] = "Calculates the vehicle's impact speed based on how far a pedestrian or bicyclist was thrown and at what angle. Results in mph. This is the core Searle method calculation.",
        ["Velocity from Angle (Searle)"] = "Calculates the vehicle's impact speed based on how far a pedestrian or bicyclist was thrown and at what angle. Results in feet per second. This is the core Searle method calculation.",
        ["Horizontal Speed"] = "Calculates the horizontal component of a pedestrian's launch velocity. An intermediate step in Searle analysis, needed to compute the full throw speed.",
        ["Vertical Speed"] = "Calculates the vertical component of a pedestrian's launch velocity. Used alongside Horizontal Speed to determine the total launch speed.",
        ["Projection Efficiency (Pedestrian / Bicycle)"] = "Adjusts the Searle result to account for the fact that not all of the vehicle's energy transfers to the pedestrian at impact. Produces a more accurate final speed estimate.",
        ["Grade Percent"] = "Converts an angle in degrees into a slope expressed as a decimal or percent. Used to produce a grade value from a field measured angle.",
        ["Grade Angle in Degrees"] = "Converts a slope ratio, rise divided by run, into degrees. Used when a formula requires the angle rather than the fractional grade.",
        ["Grade"] = "Calculates the slope of a road from a measured rise and run. A positive value means uphill, negative means downhill. Grade affects braking distance and is used as an input in friction adjustment and stopping distance formulas.",
        ["Superelevation"] = "Calculates how much a road is banked on a curve. A banked road affects how fast a vehicle can travel through a turn safely, and is used as an input in critical speed calculations.",
        ["Airborne Speed (Level Surface)"] = "Calculates launch speed when the vehicle left a flat surface. Based on horizontal distance traveled through the air and the drop height. Results in mph.",
        ["Airborne Velocity (Level Surface)"] = "Calculates launch speed when the vehicle left a flat surface. Based on horizontal distance traveled through the air and the drop height. Results in feet per second.",
        ["Airborne Speed (Angled Surface)"] = "Calculates how fast a vehicle or object was moving when it launched off an angled surface such as a hillside or embankment, based on where it landed. Results in mph.",
        ["Airborne Velocity (Angled Surface)"] = "Calculates how fast a vehicle or object was moving when it launched off an angled surface such as a hillside or embankment, based on where it landed. Results in feet per second.",
        ["Airborne Speed (Fall)"] = "Calculates the speed at the moment of landing for a vehicle or object that fell from a height. Results in mph.",
        ["Airborne Velocity (Fall)"] = "Calculates the speed at the moment of landing for a vehicle or object that fell from a height. Results in feet per second.",
        ["General Momentum (Velocity)"] = "Calculates a vehicle's momentum from its weight and speed in feet per second. Momentum is conserved in a collision, the total before impact equals the total after. This value is used as an input in collision analysis.",
        ["General Momentum (Speed)"] = "Calculates a vehicle's momentum from its weight and speed in mph. Momentum is conserved in a collision, the total before impact equals the total after. This value is used as an input in collision analysis.",
        ["Speed from RPM"] = "Calculates vehicle speed from engine RPM, gear ratio, and tire size. Used when an ECM data download or witness provides an RPM reading at the time of the crash.",
        ["Radius to Negotiate (Velocity)"] = "Calculates the minimum curve radius that a motorcycle could safely travel through at a given speed, in feet per second. Used to determine if a curve was negotiable.",
        ["Radius to Negotiate (Speed)"] = "Calculates the minimum curve radius that a motorcycle could safely travel through at a given speed. Used to determine if a curve was negotiable.",
        ["Radius of Circle"] = "Calculates the radius of a curved arc using the chord length and middle ordinate, measurements taken directly from yaw marks at the scene. This radius is then used in the critical speed formulas.",
        ["360 Momentum - Vehicle 2 Speed"] = "Part of the 360 degree momentum calculation for angle collisions. Enter Vehicle 2's post impact travel speed in mph, used along with the travel direction and both vehicles' weights to solve for the pre impact speeds of both vehicles.",
        ["360 Momentum - Vehicle 1 Speed"] = "Part of the 360 degree momentum calculation for angle collisions. Enter Vehicle 1's post impact travel speed in mph, used along with the travel direction and both vehicles' weights to solve for the pre impact speeds of both vehicles.",
        ["360 Momentum - Vehicle 2 Velocity"] = "Part of the 360 degree momentum calculation for angle collisions. Enter Vehicle 2's post impact travel speed in feet per second, used along with the travel direction and both vehicles' weights to solve for the pre impact speeds of both vehicles.",
        ["360 Momentum - Vehicle 1 Velocity"] = "Part of the 360 degree momentum calculation for angle collisions. Enter Vehicle 1's post impact travel speed in feet per second, used along with the travel direction and both vehicles' weights to solve for the pre impact speeds of both vehicles.",
        ["360° Momentum"] = "Used for angle collisions where both vehicles changed direction after impact. Analyzes the post impact travel direction and distance of each vehicle to calculate both pre impact speeds at once.",
        ["Propensity to Roll"] = "Calculates a vehicle's stability factor using its track width and center of gravity height. A higher number means the vehicle is more resistant to rolling over.",
        ["Velocity to Roll (from Track Width and CG Height)"] = "Same rollover calculation, but uses the track width and CG height directly instead of requiring the stability factor to be pre calculated.",
        ["Velocity to Roll (from Propensity)"] = "Calculates the minimum speed at which a vehicle would begin to roll over during a turn, using the stability factor and turn radius. Results in feet per second.",
        ["Speed Vehicle 1 (Vector Analysis)"] = "Back calculates Vehicle 1's pre impact speed from the total momentum and Vehicle 2's known speed. Results in mph.",
        ["Speed Vehicle 2 (Vector Analysis)"] = "Back calculates Vehicle 2's pre impact speed from the total momentum and Vehicle 1's known speed. Results in mph.",
        ["Time from Velocity and Friction"] = "Calculates stopping time based on the vehicle's initial speed in fps and surface friction.",
        ["Time from Distance and Friction"] = "Calculates how long it took a vehicle to slide to a stop, based on the skid distance and surface friction.",
        ["Time from Speed Change and Friction"] = "Calculates stopping time based on the vehicle's initial speed in mph and surface friction.",
        ["Time from Acceleration / Deceleration Rate"] = "Calculates how long it took for a vehicle to change speed by a known amount at a known deceleration rate.",
        ["Time from Change in Velocity"] = "Calculates how long a speed change lasted based on the amount of change and the deceleration rate.",
        ["Time from CyneNia and Acceleration"] = "Calculates the duration of the collision event itself, how many milliseconds the crash lasted, based on the speed change and impact deceleration rate.",
        ["Time"] = "Calculates how long it took to travel a known distance at a known steady speed.",
        ["Distance to Stop from Velocity"] = "Calculates how far a vehicle will slide before stopping, based on speed in feet per second and friction. Useful for determining whether a vehicle had enough room to stop before the point of impact.",
        ["Distance to Stop"] = "Calculates how far a vehicle will slide before stopping, based on speed and friction. Useful for determining whether a vehicle had enough room to stop before the point of impact.",
        ["Distance"] = "Calculates how far a vehicle traveled at a known steady speed over a known time. Used to estimate where a vehicle was at a specific moment before the crash.",
        ["Distance from Friction and Time"] = "Calculates how far a vehicle slid based on friction and the duration of the slide.",
        ["Distance from Acceleration and Time"] = "Calculates distance covered during a period of acceleration or braking when both the rate and the time are known.",
        ["Distance to Swerve to Avoid"] = "Calculates the minimum distance needed to steer around an obstacle at a given speed without leaving the roadway. Used to determine whether evasive action was physically possible before the crash.",
        ["Total Momentum Magnitude Vehicle 2"] = "Calculates the momentum magnitude for Vehicle 2 alone, as its contribution to the overall vector.",
        ["Total Momentum Magnitude Vehicle 1"] = "Calculates the momentum magnitude for Vehicle 1 alone, as its contribution to the overall vector.",
        ["Total Momentum Magnitude (Speed, 2 Vehicles)"] = "Calculates the combined total momentum of both vehicles using mph inputs.",
        ["Total Momentum Magnitude (Velocity, 2 Vehicles)"] = "Calculates the combined total momentum of both vehicles using feet per second inputs.",
        ["Total Momentum Magnitude"] = "Calculates the overall size of the combined momentum vector from the X and Y resultant components. Represents the total momentum of the system.",
        ["Vehicle 1 X-Momentum"] = "Calculates Vehicle 1's momentum in the forward and backward direction. The first step in a full momentum vector analysis.",
        ["Vehicle 1 Y-Momentum"] = "Calculates Vehicle 1's momentum in the left and right direction.",
        ["Vehicle 2 X-Momentum"] = "Calculates Vehicle 2's forward and backward momentum component.",
        ["Vehicle 2 Y-Momentum"] = "Calculates Vehicle 2's left and right momentum component.",
        ["Velocity"] = "Calculates speed when you know the exact distance traveled and the time it took. Used when motion was steady, no acceleration or braking.",
    };

    /// <summary>
    /// Returns the description for an exact title, or an empty string when no key matches, so a
    /// caller can display the result without a null check. For example, Get("Velocity") returns the
    /// steady-motion text, while Get("velocity") returns an empty string. A null title is not
    /// handled here, and Dictionary.TryGetValue throws ArgumentNullException for a null key.
    /// </summary>
    public static string Get(string title) =>
        Descriptions.TryGetValue(title, out var desc) ? desc : "";
}
