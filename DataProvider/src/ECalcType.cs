/*
 * Enumerates every calculation kind the program can select, grouped under heading comments by
 * topic such as speed, friction, energy, motion, curves and momentum. No member sets an explicit
 * value, so each one's underlying integer is its position counted from zero. Inserting, removing
 * or reordering a member shifts the number of every member after it. Any stored or transmitted
 * integer form of these values would then point to a different calculation.
 */
namespace DataProvider
{
    /// <summary>
    /// Defines the computational methods available.
    /// </summary>
    public enum ECalcType
    {
        // Velocities and Speeds
        SPEED_SLIDING_STOP,
        /// <summary>
        /// Counting from SPEED_SLIDING_STOP at 0, this member is 1. The six speed and velocity
        /// members put GRADE at 6, and the four COM_ members at 8 through 11 put COF_PULL at 13.
        /// </summary>
        VELOCITY_SLIDING_STOP,
        SPEED_COMBINED,
        VELOCITY_COMBINED,
        SPEED_CONVERT,
        VELOCITY_CONVERT,

        // Grades and Superelevation
        GRADE,
        SUPERELEVATION,

        // Deceleration and Acceleration
        COM_LONGITUDINAL_FRONT,
        COM_LONGITUDINAL_REAR,
        COM_LATERAL_LEFT,
        COM_LATERAL_RIGHT,
        ACCELERATION_DECELERATION_RATE,

        // Coefficients of Friction
        COF_PULL,
        COF_SKID,
        COF_ACCEL,
        COF_DIST,
        COF_HI_LO,
        COF_RATE,
        COF_MAIN,

        // Energy and Work
        KINETIC_ENERGY,
        KINETIC_ENERGY_S,
        WORK_COF,
        WORK,
        VELOCITY_KE,
        SPEED_KE,
        
        // Constant Motion vs Time and Distance
        VELOCITY_CONSTANT,
        TIME_CONSTANT,
        DISTANCE_CONSTANT,

        // Other Motion, Distance vs Time
        DISTANCE,
        TIME_D,
        TIME_G,
        TIME_A,
        TIME_V,
        TIME_VA,
        TIME_S,
        DISTANCE_STOP,
        DISTANCE_V,
        DISTANCE_T,
        DISTANCE_AT,
        DISTANCE_VA,
        DISTANCE_VT,
        VELOCITY_T,
        VELOCITY_TA,
        VELOCITY_DA,
        VELOCITY_DF,

        // Rotational
        RADIUS_OF_CIRCLE,
        SPEED_CS,
        VELOCITY_CS,
        SPEED_SE,
        VELOCITY_SE,

        /// <summary>
        /// These members from SPEED_AIR to GRADE_ANGLE_DEGREES have no heading of their own.
        /// Heading comments do not affect values, so placement here only matters for readers.
        /// </summary>
        SPEED_AIR,
        VELOCITY_AIR,
        SPEED_FALL,
        VELOCITY_FALL,
        SPEED_AIR_LEVEL,
        VELOCITY_AIR_LEVEL,
        APOGEE,
        /// <summary>
        /// These members are distinct from GRADE, whose value is 6. Callers must pick the exact
        /// member rather than rely on a shared meaning.
        /// </summary>
        GRADE_PERCENT,
        GRADE_ANGLE_DEGREES,

        // Horizontal Movements or Paths
        DISTANCE_SWERVE,

        // Lateral Movements or Paths
        PROPENSITY_TO_ROLL,
        VELOCITY_ROLL,
        VELOCITY_ROLL_PROP,
        VELOCITY_MINIMUM,
        SPEED_MINIMUM,
        VELOCITY_MAXIMUM,
        SPEED_MAXIMUM,
        VELOCITY_ANGLE,
        SPEED_ANGLE,

        // Trajectory and Projectile
        SPEED_HORIZONTAL,
        SPEED_VERTICAL,
        PROJECTION_EFFICIENCY,

        // Curve Speed
        LATERAL_FRICTION_V,
        LATERAL_FRICTION_S,
        LEAN_ANGLE,
        RADIUS_TO_NEGOTIATE_V,
        RADIUS_TO_NEGOTIATE_S,
        SPEED_TO_RPM,

        // Momentum (General, Inline, 360, and Vector Collisions)
        GENERAL_MOMENTUM_V,
        GENERAL_MOMENTUM_S,
        INLINE_MOMENTUM,
        MOMENTUM_360_V2,
        MOMENTUM_360,
        MOMENTUM_360_V1,
        MOMENTUM_360_S1,
        MOMENTUM_360_COMBINED,
        DELTA_V1,
        DELTA_S1,
        CYNENIA_2S,
        DELTA_S_2S,
        CYNENIA_2V,
        DELTA_S_2V,
        PDOF_VEH_1V,
        PDOF_VEH_1S,
        PDOF_VEH_2V,
        PDOF_VEH_2S,
        VEH_1X_MOMENTUM,
        VEH_1Y_MOMENTUM,
        VEH_2X_MOMENTUM,
        VEH_2Y_MOMENTUM,
        MOMENTUM_RESULTANT_X,
        MOMENTUM_RESULTANT_Y,
        TOTAL_MOMENTUM_MAGNITUDE,
        SPEED_VEH_2,
        TOTAL_MOMENTUM_MAGNITUDE_V_2V,
        TOTAL_MOMENTUM_MAGNITUDE_V_2S,
        IMPACT_MOMENTUM_V_2XV,
        IMPACT_MOMENTUM_V_2XS,
        SPEED_VEH_1,
        TOTAL_MOMENTUM_MAGNITUDE_V1,
        /// <summary>
        /// This is the last member. Adding new members after it leaves every existing numeric value
        /// unchanged.
        /// </summary>
        TOTAL_MOMENTUM_MAGNITUDE_V2
    }
}
