/*
 * Code-behind for a Blazor calculator page that finds an unknown second velocity V2 from two
 * weights, their final speeds and departure angles, and a known first velocity and approach angle.
 * Its inputs live in a state object borrowed from the active tab, so they survive while that tab's
 * page object is kept. Values arrive by drag-and-drop: each drop handler stores a decimal into one
 * field, ends the drag and calls Formulate, which asks the calc object for V2. AddVariable saves
 * V2 with every input and a step-by-step derivation built from the rounded helper properties at
 * the bottom.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using DataProvider.Models;

namespace DALRIRA.Pages.Calculators
{
    [Route("/ThreeSixtyMomentumV2")]
    public partial class ThreeSixtyMomentumV2 : ComponentBase
    {
        [Inject] private DataProvider.Services.VariableDragService dragService { get; set; }
        [Inject] private DataProvider.Services.SavedVariablesService savedVariables { get; set; }
        [Inject] private ITabManager TabManager { get; set; }
        /// <summary>
        /// One calc instance per component; it is stateless from this file's view, since every
        /// input is passed to Calculate on each call.
        /// </summary>
        private global::Calculators._360Momentum.ThreeSixtyMomentumV2Calc calc = new();
        /// <summary>
        /// Shared by reference with the tab's page object when one exists, so edits here write
        /// straight into that tab's saved state.
        /// </summary>
        private ThreeSixtyMomentumV2State state;

        private void Formulate()
        {
            // Every input change and drop recomputes V2 here. The shown markup treats V2 as
            // unknown when either weight is zero and prints "?" instead of the stored value; the
            // calc would divide by that zero and throw, so it is not run then and V2 is reset to 0.
            if (state.W1 == 0m || state.W2 == 0m) { state.V2 = 0; return; }
            state.V2 = calc.Calculate(state.W1, state.W2, state.Vf1, state.Dep1Deg, state.Vf2, state.Dep2Deg, state.V1, state.App1Deg);
        }

        protected override void OnInitialized()
        {
            // With no active page the state is a fresh object held only by this component.
            // Otherwise it is fetched or created under the enum member's name as key.
            state = TabManager.GetActivePage()?.GetOrCreateState<ThreeSixtyMomentumV2State>(DataProvider.ECalcType.MOMENTUM_360_V2.ToString()) ?? new ThreeSixtyMomentumV2State();
        }

        private void AddVariable()
        {
            // The title falls back to "Calculator" and the tab state to null when no page is
            // active. Inputs are stored as "G" strings, which for decimal keep every significant
            // digit. BuildSteps runs now, so the saved steps match the inputs at the moment of
            // saving.
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Velocity",
                state.V2,
                TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    {"w1", state.W1.ToString("G")},
                    {"w2", state.W2.ToString("G")},
                    {"vf1", state.Vf1.ToString("G")},
                    {"dep1", state.Dep1Deg.ToString("G")},
                    {"vf2", state.Vf2.ToString("G")},
                    {"dep2", state.Dep2Deg.ToString("G")},
                    {"v1", state.V1.ToString("G")},
                    {"app1", state.App1Deg.ToString("G")}
                },
                BuildSteps());
        }

        /// <summary>
        /// Every step except the last reads the helper properties below, which work out momentum in
        /// double separately from the calc. The final step prints the stored V2 from Formulate
        /// rather than dividing SqrtVal by w2 here.
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new FormulaStep
            {
                Label = "FORMULA",
                Content = $"V2 = √( (Px − P1x)² + (Py − P1y)² ) / w2"
            },
            new FormulaStep
            {
                Label = "SUBSTITUTE KNOWN VALUES",
                Content = $"w1={state.W1}, w2={state.W2}, vf1={state.Vf1}, dep1={state.Dep1Deg}°, vf2={state.Vf2}, dep2={state.Dep2Deg}°, V1={state.V1}, app1={state.App1Deg}°"
            },
            new FormulaStep
            {
                Label = "COMPUTE TOTAL Px",
                Content = $"Px = w1×vf1×sin(dep1) + w2×vf2×sin(dep2) = {TotalPx}"
            },
            new FormulaStep
            {
                Label = "COMPUTE TOTAL Py",
                Content = $"Py = w1×vf1×cos(dep1) + w2×vf2×cos(dep2) = {TotalPy}"
            },
            new FormulaStep
            {
                Label = "COMPUTE P1x",
                Content = $"P1x = w1×V1×sin(app1) = {P1x_val}"
            },
            new FormulaStep
            {
                Label = "COMPUTE P1y",
                Content = $"P1y = w1×V1×cos(app1) = {P1y_val}"
            },
            new FormulaStep
            {
                Label = "SUBTRACT KNOWN MOMENTUM",
                Content = $"P2x = Px − P1x = {P2x_val}  |  P2y = Py − P1y = {P2y_val}"
            },
            new FormulaStep
            {
                Label = "EVALUATE EXPONENTS",
                Content = $"P2x² = {P2xSq}  |  P2y² = {P2ySq}"
            },
            new FormulaStep
            {
                Label = "SUM AND TAKE SQUARE ROOT",
                Content = $"√( {P2xSq} + {P2ySq} ) = {SqrtVal}"
            },
            new FormulaStep
            {
                Label = "DIVIDE BY w2 — RESULT",
                Content = $"V2 = {state.V2}"
            }
        };

        /// <summary>
        /// All eight drop handlers follow this pattern. A drop with no active drag does nothing. If
        /// the dragged value is not a decimal, the drag is left running and no field changes.
        /// EndDrag runs before Formulate, so the drag is already cleared even if the recompute
        /// throws.
        /// </summary>
        private void OnDropW1(MouseEventArgs _)
        {
            if (dragService.IsDragging)
            {
                if (dragService.CurrentValue is decimal val)
                {
                    state.W1 = val;
                    dragService.EndDrag();
                    Formulate();
                }
            }
        }

        private void OnDropW2(MouseEventArgs _)
        {
            if (dragService.IsDragging)
            {
                if (dragService.CurrentValue is decimal val)
                {
                    state.W2 = val;
                    dragService.EndDrag();
                    Formulate();
                }
            }
        }

        private void OnDropVf1(MouseEventArgs _)
        {
            if (dragService.IsDragging)
            {
                if (dragService.CurrentValue is decimal val)
                {
                    state.Vf1 = val;
                    dragService.EndDrag();
                    Formulate();
                }
            }
        }

        private void OnDropDep1Deg(MouseEventArgs _)
        {
            if (dragService.IsDragging)
            {
                if (dragService.CurrentValue is decimal val)
                {
                    state.Dep1Deg = val;
                    dragService.EndDrag();
                    Formulate();
                }
            }
        }

        private void OnDropVf2(MouseEventArgs _)
        {
            if (dragService.IsDragging)
            {
                if (dragService.CurrentValue is decimal val)
                {
                    state.Vf2 = val;
                    dragService.EndDrag();
                    Formulate();
                }
            }
        }

        private void OnDropDep2Deg(MouseEventArgs _)
        {
            if (dragService.IsDragging)
            {
                if (dragService.CurrentValue is decimal val)
                {
                    state.Dep2Deg = val;
                    dragService.EndDrag();
                    Formulate();
                }
            }
        }

        private void OnDropV1(MouseEventArgs _)
        {
            if (dragService.IsDragging)
            {
                if (dragService.CurrentValue is decimal val)
                {
                    state.V1 = val;
                    dragService.EndDrag();
                    Formulate();
                }
            }
        }

        private void OnDropApp1Deg(MouseEventArgs _)
        {
            if (dragService.IsDragging)
            {
                if (dragService.CurrentValue is decimal val)
                {
                    state.App1Deg = val;
                    dragService.EndDrag();
                    Formulate();
                }
            }
        }

        /// <summary>
        /// Degrees become radians through ×π/180, and the double result is cast to decimal and
        /// rounded to 4 places. Example: w1=2, vf1=3, dep1=90, w2=1, vf2=4, dep2=0 gives 2×3×1 +
        /// 1×4×0 = 6. A double beyond decimal range makes the cast throw OverflowException.
        /// </summary>
        private decimal TotalPx => Math.Round((decimal)((double)state.W1 * (double)state.Vf1 * Math.Sin((double)state.Dep1Deg * Math.PI / 180) + (double)state.W2 * (double)state.Vf2 * Math.Sin((double)state.Dep2Deg * Math.PI / 180)), 4);
        /// <summary>
        /// Same inputs: cos(90°) is a tiny nonzero double, so 6×cos(90°) rounds away at 4 places,
        /// leaving 0 + 4 = 4.
        /// </summary>
        private decimal TotalPy => Math.Round((decimal)((double)state.W1 * (double)state.Vf1 * Math.Cos((double)state.Dep1Deg * Math.PI / 180) + (double)state.W2 * (double)state.Vf2 * Math.Cos((double)state.Dep2Deg * Math.PI / 180)), 4);
        /// <summary>
        /// With V1=1 and app1=0, sin(0)=0, so P1x = 0.
        /// </summary>
        private decimal P1x_val => Math.Round((decimal)((double)state.W1 * (double)state.V1 * Math.Sin((double)state.App1Deg * Math.PI / 180)), 4);
        /// <summary>
        /// With V1=1 and app1=0, P1y = 2×1×1 = 2.
        /// </summary>
        private decimal P1y_val => Math.Round((decimal)((double)state.W1 * (double)state.V1 * Math.Cos((double)state.App1Deg * Math.PI / 180)), 4);
        /// <summary>
        /// These subtract already-rounded totals, so errors from the earlier rounding carry
        /// through. Example: P2x = 6 − 0 = 6 and P2y = 4 − 2 = 2.
        /// </summary>
        private decimal P2x_val => Math.Round(TotalPx - P1x_val, 4);
        private decimal P2y_val => Math.Round(TotalPy - P1y_val, 4);
        /// <summary>
        /// The squares are taken in decimal, so an extremely large component can overflow decimal
        /// here.
        /// </summary>
        private decimal P2xSq => Math.Round(P2x_val * P2x_val, 4);
        private decimal P2ySq => Math.Round(P2y_val * P2y_val, 4);
        /// <summary>
        /// The sum of squares is never negative, so Math.Sqrt never returns NaN. Example: √(36 + 4)
        /// = 6.3245553…, kept as 6.324555 at 6 places.
        /// </summary>
        private decimal SqrtVal => Math.Round((decimal)Math.Sqrt((double)(P2xSq + P2ySq)), 6);
    }
}
