/*
 * Stores the navigation menu's open-or-closed state as private bool fields on the partial NavMenu
 * component: one for favorites and one for each calculator submenu, all false when an instance is
 * created.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using DALRIRA;
using Calculators;

namespace DALRIRA.Shared
{
    public partial class NavMenu : ComponentBase, IDisposable
    {
        /// <summary>
        /// Defaults to false, so the favorites section counts as closed until something sets this
        /// field.
        /// </summary>
        private bool _favoritesOpen;

        // Submenu state variables
        private bool KineticEnergyEquivalentSubMenu;
        private bool ConversionsSubMenu;
        private bool GradeSuperelevationSubMenu;
        private bool CenterMassEquationsSubMenu;
        private bool AccelerationDecelerationRateSubMenu;
        private bool AccelerationDecelerationFactorsSubMenu;
        private bool DragFactorAdjustmentsSubMenu;
        private bool KineticEnergyWorkSubMenu;
        private bool ConstantUniformAverageKinematicEquationsSubMenu;
        private bool TimeDistanceEquationsSubMenu;
        private bool DistanceEquationsSubMenu;
        private bool CriticalSpeedFormulasSubMenu;
        private bool AirborneEquationsSubMenu;
        private bool MiscellaneousEquationsSubMenu;
        private bool AnglePercentGradeConversionsSubMenu;
        private bool SwerveAvoidEquationSubMenu;
        private bool PedestrianEquationsSubMenu;
        private bool PedestrianBicycleEquationsSubMenu;
        private bool MotorcycleEquationsSubMenu;
        private bool MomentumSubMenu;
        private bool ChangeVelocitySpeedScalarEquationsSubMenu;
        private bool PDOFEquationsSubMenu;
        /// <summary>
        /// The flags are independent fields, so nothing here stops two submenus from being marked
        /// open at the same time.
        /// </summary>
        private bool VectorAnalysisEquationsSubMenu;
    }
}
