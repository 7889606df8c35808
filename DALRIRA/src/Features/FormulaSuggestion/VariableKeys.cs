/*
 * Defines the string keys that index each knownValues dictionary in the formula suggestion
 * feature, plus AllVariables, which pairs keys with a display name and unit label.
 * FormulaSuggestionService returns AllVariables from GetAllVariables, and BuildResult finds the
 * entry whose Key equals a formula's output key to fill OutputDisplayName and OutputUnit. When no
 * entry matches, it falls back to the raw key and an empty unit. Lookups compare the string
 * values, not the constant names, so renaming a value breaks matches with any dictionary built
 * from the old string. Two constants with one value would address one entry.
 */
using DataProvider.Models.FormulaSuggestion;

namespace DALRIRA.Features.FormulaSuggestion
{
    /// <summary>
    /// String constants for every variable key used across the formula catalog.
    /// Using constants prevents typos and makes it easy to grep for usages.
    /// </summary>
    public static class VariableKeys
    {
        // Speed / Velocity
        public const string Speed             = "SPEED";             // mph
        /// <summary>
        /// Kept apart from SPEED: availability checks test exact keys, so a known SPEED value does
        /// not satisfy a formula that requires VELOCITY.
        /// </summary>
        public const string Velocity          = "VELOCITY";          // ft/s
        /// <summary>
        /// No inline unit here; AllVariables labels this key "Initial Speed" with unit mph, which
        /// BuildResult copies into OutputUnit.
        /// </summary>
        public const string SpeedInitial      = "SPEED_INITIAL";
        /// <summary>
        /// Labelled "Initial Velocity" in ft/s, the counterpart of SPEED_INITIAL in mph.
        /// </summary>
        public const string VelocityInitial   = "VELOCITY_INITIAL";
        /// <summary>
        /// The numbered keys get vehicle labels in AllVariables; for example SPEED_1 shows as
        /// "Speed — Vehicle 1" with unit mph.
        /// </summary>
        public const string Speed1            = "SPEED_1";
        public const string Speed2            = "SPEED_2";
        /// <summary>
        /// The ft/s counterparts of SPEED_1 and SPEED_2, labelled "Velocity — Vehicle 1" and
        /// "Velocity — Vehicle 2".
        /// </summary>
        public const string Velocity1         = "VELOCITY_1";
        public const string Velocity2         = "VELOCITY_2";

        // Distance / Time
        public const string Distance          = "DISTANCE";          // ft
        public const string Time              = "TIME";              // sec
        /// <summary>
        /// Shown as "Drop / Fall Distance", so a result with this output key carries that text as
        /// OutputDisplayName.
        /// </summary>
        public const string Drop              = "DROP";              // ft

        // Physics
        public const string CoF               = "COF";
        /// <summary>
        /// Its AllVariables unit label is the text "32.2 ft/s²" rather than a bare unit, and that
        /// whole text becomes OutputUnit.
        /// </summary>
        public const string Gravity           = "GRAVITY";           // ft/s²
        /// <summary>
        /// One key labelled "Accel / Decel Rate" covers both directions of speed change.
        /// </summary>
        public const string AccelRate         = "ACCEL_RATE";        // ft/s²
        /// <summary>
        /// KINETIC_ENERGY and WORK share the ft-lbs unit but are separate keys, so a value under
        /// one never satisfies a formula that requires the other.
        /// </summary>
        public const string KineticEnergy     = "KINETIC_ENERGY";    // ft-lbs
        public const string Work              = "WORK";              // ft-lbs
        public const string Force             = "FORCE";             // lbs
        /// <summary>
        /// WEIGHT in lbs and MASS in slugs are distinct keys; the presence of one does not make the
        /// other available.
        /// </summary>
        public const string Weight            = "WEIGHT";            // lbs
        public const string Mass              = "MASS";              // slugs

        // Vehicle weights
        public const string Weight1           = "WEIGHT_1";
        public const string Weight2           = "WEIGHT_2";
        /// <summary>
        /// Front, rear, left and right weights are labelled by axle or side, each in lbs.
        /// </summary>
        public const string WeightFront       = "WEIGHT_FRONT";
        public const string WeightRear        = "WEIGHT_REAR";
        public const string WeightLeft        = "WEIGHT_LEFT";
        public const string WeightRight       = "WEIGHT_RIGHT";

        // Vehicle trajectory / CoM
        public const string Wheelbase         = "WHEELBASE";         // ft
        public const string TrackWidth        = "TRACK_WIDTH";       // ft
        /// <summary>
        /// Displayed as "Center of Gravity Height" in ft.
        /// </summary>
        public const string CgHeight          = "CG_HEIGHT";         // ft

        // Radius / Curve
        public const string Radius            = "RADIUS";            // ft
        public const string Chord             = "CHORD";             // ft
        public const string MiddleOrdinate    = "MIDDLE_ORDINATE";   // ft
        /// <summary>
        /// Its AllVariables unit label is empty, so a result for this key has OutputUnit "" as
        /// well.
        /// </summary>
        public const string Superelevation    = "SUPERELEVATION";
        /// <summary>
        /// Labelled "Grade / Superelevation Ratio", yet it is a separate key from SUPERELEVATION,
        /// so a value stored under one is not found under the other.
        /// </summary>
        public const string GradeRatio        = "GRADE_RATIO";
        /// <summary>
        /// The angle form of grade, in degrees, kept apart from the unitless GRADE_RATIO.
        /// </summary>
        public const string GradeAngle        = "GRADE_ANGLE";       // degrees

        // Angle
        public const string AngleDegrees      = "ANGLE_DEGREES";     // degrees

        // Rise / Run
        public const string Rise              = "RISE";              // ft
        public const string Run               = "RUN";               // ft
        /// <summary>
        /// Hypotenuse, horizontal and vertical speed components are all labelled in mph.
        /// </summary>
        public const string SpeedHypotenuse   = "SPEED_HYPOTENUSE";
        public const string SpeedHorizontal   = "SPEED_HORIZONTAL";
        public const string SpeedVertical     = "SPEED_VERTICAL";

        // Apogee
        public const string Apogee            = "APOGEE";            // ft

        // Dynamics
        public const string LateralFriction   = "LATERAL_FRICTION";
        /// <summary>
        /// Listed in AllVariables with unit degrees.
        /// </summary>
        public const string LeanAngle         = "LEAN_ANGLE";        // degrees
        /// <summary>
        /// Has an empty unit label, as do LATERAL_FRICTION and COF.
        /// </summary>
        public const string PropensityToRoll  = "PROPENSITY_TO_ROLL";

        // Drivetrain
        public const string Rpm              = "RPM";               // rev/min
        /// <summary>
        /// Labelled in inches, unlike the other lengths in AllVariables, which are labelled in ft.
        /// </summary>
        public const string TireDiameter     = "TIRE_DIAMETER";     // inches
        /// <summary>
        /// GEAR_RATIO and AXLE_RATIO both have empty unit labels.
        /// </summary>
        public const string GearRatio        = "GEAR_RATIO";
        public const string AxleRatio        = "AXLE_RATIO";

        // Collision – scalar
        public const string ProjectionEfficiency = "PROJECTION_EFFICIENCY";
        /// <summary>
        /// Has an empty unit label, so a MOMENTUM result shows no unit text.
        /// </summary>
        public const string Momentum          = "MOMENTUM";
        /// <summary>
        /// Shown as "Combined / Post-Collision Speed" in mph; VELOCITY_COMBINED is its ft/s
        /// counterpart.
        /// </summary>
        public const string SpeedCombined     = "SPEED_COMBINED";    // mph post-collision
        public const string VelocityCombined  = "VELOCITY_COMBINED"; // ft/s post-collision
        /// <summary>
        /// Its key string is DELTA_V1, and AllVariables labels it "Delta-V₁" in ft/s; lookups use
        /// that string, not the constant name.
        /// </summary>
        public const string CyneNia1           = "DELTA_V1";
        public const string CyneNia2           = "DELTA_V2";
        /// <summary>
        /// The DELTA_S keys are labelled in mph, while the DELTA_V keys are labelled in ft/s.
        /// </summary>
        public const string DeltaS1           = "DELTA_S1";
        public const string DeltaS2           = "DELTA_S2";
        /// <summary>
        /// Key string CYNENIA, labelled "Change in Velocity (ΔV)" in ft/s.
        /// </summary>
        public const string CyneNia            = "CYNENIA";
        /// <summary>
        /// Labelled "PDOF — Vehicle 1" and "PDOF — Vehicle 2", in degrees.
        /// </summary>
        public const string Pdof1             = "PDOF_1";
        public const string Pdof2             = "PDOF_2";
        /// <summary>
        /// The post-collision speed keys are labelled in mph, and the matching velocity keys below
        /// in ft/s.
        /// </summary>
        public const string PostCollisionSpeed1   = "POST_COLLISION_SPEED_1";
        public const string PostCollisionSpeed2   = "POST_COLLISION_SPEED_2";
        public const string PostCollisionVelocity1 = "POST_COLLISION_VELOCITY_1";
        public const string PostCollisionVelocity2 = "POST_COLLISION_VELOCITY_2";

        // Collision – vector layer
        public const string DepartureAngle1   = "DEPARTURE_ANGLE_1";
        /// <summary>
        /// The departure and approach angles for each vehicle are all labelled in degrees.
        /// </summary>
        public const string DepartureAngle2   = "DEPARTURE_ANGLE_2";
        public const string ApproachAngle1    = "APPROACH_ANGLE_1";
        public const string ApproachAngle2    = "APPROACH_ANGLE_2";
        /// <summary>
        /// Held as a decimal in knownValues like every other value, since the dictionaries map
        /// string to decimal.
        /// </summary>
        public const string IsRearEnd         = "IS_REAR_END";       // 0 = no, 1 = yes
        /// <summary>
        /// The per-vehicle X and Y momentum components have empty unit labels.
        /// </summary>
        public const string MomentumX1        = "MOMENTUM_X_1";
        public const string MomentumY1        = "MOMENTUM_Y_1";
        public const string MomentumX2        = "MOMENTUM_X_2";
        public const string MomentumY2        = "MOMENTUM_Y_2";
        /// <summary>
        /// The total X and Y momentum keys are distinct from the per-vehicle components and from
        /// TOTAL_MOMENTUM_MAG.
        /// </summary>
        public const string TotalMomentumX    = "TOTAL_MOMENTUM_X";
        public const string TotalMomentumY    = "TOTAL_MOMENTUM_Y";
        public const string TotalMomentumMag  = "TOTAL_MOMENTUM_MAG";
        /// <summary>
        /// Labelled "Total Momentum — Vehicle 1" and "Total Momentum — Vehicle 2", with no unit.
        /// </summary>
        public const string TotalMomentumMag1 = "TOTAL_MOMENTUM_MAG_1";
        public const string TotalMomentumMag2 = "TOTAL_MOMENTUM_MAG_2";
        /// <summary>
        /// AllVariables tells these apart only by the suffixes "(Speed)" and "(Vel.)" in their
        /// display names.
        /// </summary>
        public const string TotalMomentumMagV2S = "TOTAL_MOMENTUM_MAG_V2S";
        public const string TotalMomentumMagV2V = "TOTAL_MOMENTUM_MAG_V2V";
        /// <summary>
        /// Labelled "Impact X-Momentum — Vehicle 2" with an empty unit.
        /// </summary>
        public const string ImpactMomentumX2  = "IMPACT_MOMENTUM_X2";

        // Vehicle CoM offsets
        public const string CoMLongFront      = "COM_LONG_FRONT";
        /// <summary>
        /// The longitudinal and lateral CoM offsets are all labelled in ft.
        /// </summary>
        public const string CoMLongRear       = "COM_LONG_REAR";
        public const string CoMLatLeft        = "COM_LAT_LEFT";
        public const string CoMLatRight       = "COM_LAT_RIGHT";

        // ── Display metadata ──────────────────────────────────────────────────

        /// <summary>
        /// Maps every variable key to a human-friendly display name and a unit
        /// label. Used to populate formula field labels in the suggestion wizard
        /// so users see "Wheelbase (ft)" instead of the raw key "WHEELBASE".
        /// </summary>
        public static readonly IReadOnlyList<FormulaVariable> AllVariables = new List<FormulaVariable>
        {
            new(AccelRate,           "Accel / Decel Rate",                "ft/s²"   ),
            new(AngleDegrees,        "Angle",                             "degrees" ),
            new(ApproachAngle1,      "Approach Angle — Vehicle 1",        "degrees" ),
            new(ApproachAngle2,      "Approach Angle — Vehicle 2",        "degrees" ),
            new(Apogee,              "Apogee Height",                     "ft"      ),
            new(AxleRatio,           "Axle Ratio",                        ""        ),
            new(CgHeight,            "Center of Gravity Height",          "ft"      ),
            new(Chord,               "Chord Length",                      "ft"      ),
            new(CoF,                 "Coefficient of Friction",           ""        ),
            new(CoMLatLeft,          "CoM — Lateral Left",                "ft"      ),
            new(CoMLatRight,         "CoM — Lateral Right",               "ft"      ),
            new(CoMLongFront,        "CoM — Longitudinal Front",          "ft"      ),
            new(CoMLongRear,         "CoM — Longitudinal Rear",           "ft"      ),
            new(DeltaS1,             "Delta-S₁",                          "mph"     ),
            new(DeltaS2,             "Delta-S₂",                          "mph"     ),
            new(CyneNia,              "Change in Velocity (ΔV)",           "ft/s"    ),
            new(CyneNia1,             "Delta-V₁",                          "ft/s"    ),
            new(CyneNia2,             "Delta-V₂",                          "ft/s"    ),
            new(DepartureAngle1,     "Departure Angle — Vehicle 1",       "degrees" ),
            new(DepartureAngle2,     "Departure Angle — Vehicle 2",       "degrees" ),
            new(Distance,            "Distance",                          "ft"      ),
            new(Drop,                "Drop / Fall Distance",              "ft"      ),
            new(Force,               "Force",                             "lbs"     ),
            new(GearRatio,           "Gear Ratio",                        ""        ),
            new(GradeAngle,          "Grade Angle",                       "degrees" ),
            new(GradeRatio,          "Grade / Superelevation Ratio",      ""        ),
            new(Gravity,             "Gravity",                           "32.2 ft/s²"),
            new(ImpactMomentumX2,    "Impact X-Momentum — Vehicle 2",     ""        ),
            new(IsRearEnd,           "Is Rear-End Collision",             "0=No, 1=Yes"),
            new(KineticEnergy,       "Kinetic Energy",                    "ft-lbs"  ),
            new(LateralFriction,     "Lateral Friction",                  ""        ),
            new(LeanAngle,           "Lean Angle",                        "degrees" ),
            new(Mass,                "Mass",                              "slugs"   ),
            new(MiddleOrdinate,      "Middle Ordinate",                   "ft"      ),
            new(MomentumX1,          "X-Momentum — Vehicle 1",            ""        ),
            new(MomentumX2,          "X-Momentum — Vehicle 2",            ""        ),
            new(MomentumY1,          "Y-Momentum — Vehicle 1",            ""        ),
            new(MomentumY2,          "Y-Momentum — Vehicle 2",            ""        ),
            new(Momentum,            "Momentum",                          ""        ),
            new(Pdof1,               "PDOF — Vehicle 1",                  "degrees" ),
            new(Pdof2,               "PDOF — Vehicle 2",                  "degrees" ),
            new(PostCollisionSpeed1, "Post-Collision Speed — Vehicle 1",  "mph"     ),
            new(PostCollisionSpeed2, "Post-Collision Speed — Vehicle 2",  "mph"     ),
            new(PostCollisionVelocity1, "Post-Collision Velocity — Vehicle 1", "ft/s" ),
            new(PostCollisionVelocity2, "Post-Collision Velocity — Vehicle 2", "ft/s" ),
            new(ProjectionEfficiency,"Projection Efficiency",             ""        ),
            new(PropensityToRoll,    "Propensity to Roll",                ""        ),
            new(Radius,              "Radius of Curve",                   "ft"      ),
            new(Rise,                "Rise",                              "ft"      ),
            new(Rpm,                 "Engine RPM",                        ""        ),
            new(Run,                 "Run",                               "ft"      ),
            new(Speed,               "Speed",                             "mph"     ),
            new(Speed1,              "Speed — Vehicle 1",                 "mph"     ),
            new(Speed2,              "Speed — Vehicle 2",                 "mph"     ),
            new(SpeedCombined,       "Combined / Post-Collision Speed",   "mph"     ),
            new(SpeedHorizontal,     "Speed — Horizontal Component",      "mph"     ),
            new(SpeedHypotenuse,     "Speed — Hypotenuse",                "mph"     ),
            new(SpeedInitial,        "Initial Speed",                     "mph"     ),
            new(SpeedVertical,       "Speed — Vertical Component",        "mph"     ),
            new(Superelevation,      "Superelevation",                    ""        ),
            new(Time,                "Time",                              "sec"     ),
            new(TireDiameter,        "Tire Diameter",                     "inches"  ),
            new(TotalMomentumMag,    "Total Momentum Magnitude",          ""        ),
            new(TotalMomentumMag1,   "Total Momentum — Vehicle 1",        ""        ),
            new(TotalMomentumMag2,   "Total Momentum — Vehicle 2",        ""        ),
            new(TotalMomentumMagV2S, "Total Momentum Magnitude V2 (Speed)",""       ),
            new(TotalMomentumMagV2V, "Total Momentum Magnitude V2 (Vel.)", ""       ),
            new(TotalMomentumX,      "Total X-Momentum",                  ""        ),
            new(TotalMomentumY,      "Total Y-Momentum",                  ""        ),
            new(TrackWidth,          "Track Width",                       "ft"      ),
            new(Velocity,            "Velocity",                          "ft/s"    ),
            new(Velocity1,           "Velocity — Vehicle 1",              "ft/s"    ),
            new(Velocity2,           "Velocity — Vehicle 2",              "ft/s"    ),
            new(VelocityCombined,    "Combined / Post-Collision Velocity","ft/s"    ),
            new(VelocityInitial,     "Initial Velocity",                  "ft/s"    ),
            new(Weight,              "Weight",                            "lbs"     ),
            new(Weight1,             "Weight — Vehicle 1",                "lbs"     ),
            new(Weight2,             "Weight — Vehicle 2",                "lbs"     ),
            new(WeightFront,         "Weight — Front Axle",               "lbs"     ),
            new(WeightLeft,          "Weight — Left Side",                "lbs"     ),
            new(WeightRear,          "Weight — Rear Axle",                "lbs"     ),
            new(WeightRight,         "Weight — Right Side",               "lbs"     ),
            new(Wheelbase,           "Wheelbase",                         "ft"      ),
            new(Work,                "Work",                              "ft-lbs"  )
        }.AsReadOnly();
    }
}
