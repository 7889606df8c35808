/*
 * A five-step wizard page for building a new project: pick a template, enter case details, stage
 * vehicles and people, then review and create. The render tree is built by hand as a step bar, one
 * step component chosen by _currentStep, and a row of navigation buttons. Step components report
 * back through event callbacks that update this component's fields. Many of those changes are
 * mirrored into ProjectsService's Unsaved* properties by OnFieldChanged, so OnInitialized can
 * restore the draft when the page is created again. Quick Save and Create Project both attach the
 * staged children, upsert the project, clear the draft and go to /Projects, while Cancel clears
 * the draft without saving.
 */
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using DALRIRA.Shared.WizardSteps;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages;

[Route("/CreateProject")]
public class CreateProject : ComponentBase
{
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    [Inject] private TabService TabService { get; set; } = default!;
    [Inject] private ICustomTemplateService CustomTemplateService { get; set; } = default!;
    [Inject] private IProjectTemplateService TemplateService { get; set; } = default!;
    [Inject] private ProjectsService ProjService { get; set; } = default!;

    /// <summary>
    /// The title count sets the wizard's range: Length - 1 (4) is the last step index, used as the
    /// clamp in NextStep and to decide when Create Project appears. The switch in BuildRenderTree
    /// handles indexes 0 to 4, so a new title needs a matching case there.
    /// </summary>
    private static readonly string[] _stepTitles = ["Choose Template", "Case Details", "Add Vehicles", "Add People", "Review & Create"];

    /// <summary>
    /// NextStep and PreviousStep keep this within 0..4, but OnInitialized takes it from
    /// ProjService.UnsavedWizardStep without a range check; a value outside 0..4 renders no step
    /// component.
    /// </summary>
    private int _currentStep = 0;
    private ProjectState _project = new();

    private IReadOnlyList<ProjectTemplate> _templates = [];
    private IReadOnlyList<ProjectTemplate> _customTemplates = [];
    private ProjectTemplate? _selectedTemplate;
    /// <summary>
    /// Seeded from the template's DefaultVehicleCount and changed by the case-details step, but it
    /// is not part of the draft written by OnFieldChanged, so a recreated page starts it at 0
    /// again.
    /// </summary>
    private int _vehicleCount = 0;

    /// <summary>
    /// These staging lists are handed to the step components and attached to _project only in
    /// QuickSave or SubmitProject.
    /// </summary>
    private List<VehicleState> _stagedVehicles = [];
    private List<PeopleState> _stagedPeople = [];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals because Blazor's diff matches output by call site;
        // keep each call site's number stable and unique when adding markup.
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "DALRIRA - Create Project")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n\n");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "container-fluid py-4");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "row justify-content-center");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "col-lg-10 col-xl-9");

        builder.OpenComponent<WizardStepBar>(10);
        builder.AddComponentParameter(11, "StepTitles", _stepTitles);
        builder.AddComponentParameter(12, "CurrentStep", _currentStep);
        builder.CloseComponent();
        builder.AddMarkupContent(13, "\n\n            ");

        // Current wizard step
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "glazed rounded-3 p-4 mb-4");
        // Exactly one step component renders per pass, and each case uses its own block of
        // sequence numbers.
        switch (_currentStep)
        {
            case 0:
                builder.OpenComponent<TemplatePickerStep>(16);
                builder.AddComponentParameter(17, "Templates", _templates);
                builder.AddComponentParameter(18, "SelectedTemplate", _selectedTemplate);
                builder.AddComponentParameter(19, "CustomTemplates", _customTemplates);
                // Choosing a template both applies it and advances the wizard, via
                // HandleTemplateSelected.
                builder.AddComponentParameter(20, "OnTemplateSelected", EventCallback.Factory.Create<ProjectTemplate?>(this, HandleTemplateSelected));
                builder.AddComponentParameter(21, "OnDeleteCustomTemplate", EventCallback.Factory.Create<string>(this, HandleDeleteCustomTemplate));
                builder.AddComponentParameter(22, "OnCustomTemplateSaved", EventCallback.Factory.Create<ProjectTemplate>(this, HandleCustomTemplateSaved));
                builder.AddComponentParameter(23, "OnCustomTemplateUpdated", EventCallback.Factory.Create<ProjectTemplate>(this, HandleCustomTemplateUpdated));
                builder.CloseComponent();
                break;
            case 1:
                builder.OpenComponent<CaseDetailsStep>(24);
                builder.AddComponentParameter(25, "Project", _project);
                builder.AddComponentParameter(26, "HasTemplate", _selectedTemplate is not null);
                builder.AddComponentParameter(27, "VehicleCount", _vehicleCount);
                // This callback only stores the count; it does not call OnFieldChanged, so the
                // draft step value is not refreshed by it.
                builder.AddComponentParameter(28, "OnVehicleCountChanged", EventCallback.Factory.Create<int>(this, n => _vehicleCount = n));
                builder.AddComponentParameter(29, "OnFieldChanged", EventCallback.Factory.Create(this, OnFieldChanged));
                builder.CloseComponent();
                break;
            case 2:
                builder.OpenComponent<VehicleCreationStep>(30);
                builder.AddComponentParameter(31, "VehicleCount", _vehicleCount);
                builder.AddComponentParameter(32, "StagedVehicles", _stagedVehicles);
                // Steps 2 and 3 move on only through these OnSkip/OnComplete callbacks, because
                // the shared Next button is hidden on those steps.
                builder.AddComponentParameter(33, "OnSkip", EventCallback.Factory.Create(this, NextStep));
                builder.AddComponentParameter(34, "OnComplete", EventCallback.Factory.Create(this, NextStep));
                builder.CloseComponent();
                break;
            case 3:
                builder.OpenComponent<PeopleCreationStep>(35);
                builder.AddComponentParameter(36, "StagedPeople", _stagedPeople);
                builder.AddComponentParameter(37, "StagedVehicles", _stagedVehicles);
                builder.AddComponentParameter(38, "OnSkip", EventCallback.Factory.Create(this, NextStep));
                builder.AddComponentParameter(39, "OnComplete", EventCallback.Factory.Create(this, NextStep));
                builder.CloseComponent();
                break;
            case 4:
                builder.OpenComponent<ReviewStep>(40);
                builder.AddComponentParameter(41, "Project", _project);
                builder.AddComponentParameter(42, "SelectedTemplate", _selectedTemplate);
                builder.AddComponentParameter(43, "StagedVehicles", _stagedVehicles);
                builder.AddComponentParameter(44, "StagedPeople", _stagedPeople);
                builder.CloseComponent();
                break;
        }
        builder.CloseElement();
        builder.AddMarkupContent(45, "\n\n            ");

        // Navigation buttons
        builder.OpenElement(46, "div");
        builder.AddAttribute(47, "class", "d-flex justify-content-between align-items-center");

        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "d-flex gap-2 align-items-center");
        builder.OpenElement(50, "button");
        builder.AddAttribute(51, "class", "btn btn-outline-secondary button-cancel");
        builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        builder.AddContent(53, "Cancel");
        builder.CloseElement();
        builder.AddMarkupContent(54, "\n                    ");
        builder.OpenElement(55, "button");
        builder.AddAttribute(56, "class", "btn btn-outline-secondary button-quick-save");
        builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, QuickSave));
        builder.AddContent(58, "Quick Save");
        builder.CloseElement();
        // QuickSave sets this flag when the name is blank; it is cleared only by a quick save that
        // has a name, which then leaves the page.
        if (_quickSaveError)
        {
            builder.AddMarkupContent(59, "<span class=\"text-warning small\">Enter a project name first.</span>");
        }
        builder.CloseElement();
        builder.AddMarkupContent(60, "\n                ");

        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "d-flex gap-2");
        if (_currentStep > 0)
        {
            builder.OpenElement(63, "button");
            builder.AddAttribute(64, "class", "btn btn-outline-light");
            builder.AddAttribute(65, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PreviousStep));
            builder.AddContent(66, "← Back");
            builder.CloseElement();
        }
        // Next shows only on steps 0 and 1: step 4 is last, and steps 2 and 3 advance themselves.
        // On step 0 it lets the user continue without a template, which CaseDetailsStep sees as
        // HasTemplate false.
        if (_currentStep < _stepTitles.Length - 1 && _currentStep != 2 && _currentStep != 3)
        {
            builder.OpenElement(67, "button");
            builder.AddAttribute(68, "class", "styled-btn btn");
            builder.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NextStep));
            // A false value makes Blazor omit the disabled attribute, so only step 1 with a blank
            // or whitespace name blocks Next.
            builder.AddAttribute(70, "disabled", _currentStep == 1 && string.IsNullOrWhiteSpace(_project.Name));
            builder.AddMarkupContent(71, "\n                            Next &rarr;\n                        ");
            builder.CloseElement();
        }
        // Create Project appears only on the review step, index 4.
        if (_currentStep == _stepTitles.Length - 1)
        {
            builder.OpenElement(72, "button");
            builder.AddAttribute(73, "class", "styled-btn");
            builder.AddAttribute(74, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SubmitProject));
            builder.AddContent(75, "Create Project");
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // Both template lists are read once here; later changes to custom templates reload
        // _customTemplates in the handlers below.
        _templates = TemplateService.GetTemplates();
        _customTemplates = CustomTemplateService.GetCustomTemplates();

        // Restore in-progress draft if returning from the calculator.
        if (ProjService.UnsavedProject is not null)
        {
            _project = ProjService.UnsavedProject;
            // Either branch gives this page a new list built from the stored draft, and
            // _currentStep on the next line resumes the wizard where the draft left off.
            _stagedVehicles = ProjService.UnsavedStagedVehicles.Count > 0
                ? [.. ProjService.UnsavedStagedVehicles]
                : [];
            _stagedPeople = ProjService.UnsavedStagedPeople.Count > 0
                ? [.. ProjService.UnsavedStagedPeople]
                : [];
            _currentStep = ProjService.UnsavedWizardStep;
        }
    }

    private void HandleTemplateSelected(ProjectTemplate? template)
    {
        // Templates are compared by Id, and null against null counts as unchanged. Picking
        // template A again after typing a name keeps the name and staged items, but _vehicleCount
        // and IncidentType below are still reset from A.
        bool templateChanged = template?.Id != _selectedTemplate?.Id;

        _selectedTemplate = template;
        if (templateChanged)
        {
            _project = new ProjectState();
            _stagedVehicles = [];
            _stagedPeople = [];
        }
        _vehicleCount = template?.DefaultVehicleCount ?? 0;
        if (template is not null)
        {
            _project.IncidentType = template.IncidentType;
        }
        // The draft is saved here and again inside NextStep, which stores the new step index.
        OnFieldChanged();
        NextStep();
    }

    private void NextStep()
    {
        // The clamp keeps the index at 4 on the last step, so an extra call from a step callback
        // cannot leave the switch's range.
        _currentStep = Math.Min(_currentStep + 1, _stepTitles.Length - 1);
        OnFieldChanged();
    }

    private void PreviousStep()
    {
        _currentStep = Math.Max(_currentStep - 1, 0);
        OnFieldChanged();
    }

    /// <summary>
    /// Cancel discards the whole draft, so reopening the page starts on step 0 with an empty
    /// project.
    /// </summary>
    private void Cancel()
    {
        ProjService.UnsavedProject = null;
        ProjService.UnsavedStagedVehicles = [];
        ProjService.UnsavedStagedPeople = [];
        ProjService.UnsavedWizardStep = 0;
        NavigationManager.NavigateTo("/Projects");
    }

    private bool _quickSaveError;

    /// <summary>
    /// Unlike Next, this works from any step once a name is set, and it saves without opening the
    /// template's recommended calculators.
    /// </summary>
    private void QuickSave()
    {
        if (string.IsNullOrWhiteSpace(_project.Name))
        {
            _quickSaveError = true;
            return;
        }
        _quickSaveError = false;

        // Each staged child gets the project's id before being attached, so vehicles and people
        // added in steps 2 and 3 point at this project.
        foreach (var v in _stagedVehicles) v.ParentProject = _project.ProjectId;
        foreach (var p in _stagedPeople) p.ParentProject = _project.ProjectId;

        // The collection expressions build new collections from the staged lists for the saved
        // project.
        _project.Vehicles = [.. _stagedVehicles];
        _project.People = [.. _stagedPeople];
        ProjService.UpsertProject(_project);

        // The draft is cleared after the upsert, so returning to the page starts a fresh wizard.
        ProjService.UnsavedProject = null;
        ProjService.UnsavedStagedVehicles = [];
        ProjService.UnsavedStagedPeople = [];
        ProjService.UnsavedWizardStep = 0;

        NavigationManager.NavigateTo("/Projects");
    }

    private void OnFieldChanged()
    {
        // Fires on every keystroke and field change — persist immediately so
        // navigating away to the calculator and back never loses wizard input.
        ProjService.UnsavedProject = _project;
        ProjService.UnsavedStagedVehicles = _stagedVehicles;
        ProjService.UnsavedStagedPeople = _stagedPeople;
        ProjService.UnsavedWizardStep = _currentStep;
    }

    /// <summary>
    /// Deleting the selected template also resets the project and staged items. OnFieldChanged is
    /// not called here, so the stored draft keeps the earlier project until the next field change.
    /// </summary>
    private void HandleDeleteCustomTemplate(string id)
    {
        CustomTemplateService.DeleteTemplate(id);
        _customTemplates = CustomTemplateService.GetCustomTemplates();
        if (_selectedTemplate?.Id == id)
        {
            _selectedTemplate = null;
            _project = new ProjectState();
            _stagedVehicles = [];
            _stagedPeople = [];
        }
    }

    private void HandleCustomTemplateSaved(ProjectTemplate t)
    {
        CustomTemplateService.AddTemplate(t);
        _customTemplates = CustomTemplateService.GetCustomTemplates();
    }

    private void HandleCustomTemplateUpdated(ProjectTemplate t)
    {
        CustomTemplateService.UpdateTemplate(t);
        _customTemplates = CustomTemplateService.GetCustomTemplates();
        // Only the selection is swapped for the updated template; project data already entered is
        // left as it is.
        if (_selectedTemplate?.Id == t.Id)
            _selectedTemplate = t;
    }

    /// <summary>
    /// Same save sequence as QuickSave, but reached only from the review step, whose button does
    /// not check the name.
    /// </summary>
    private void SubmitProject()
    {
        // Assign all staged children to this project
        foreach (var v in _stagedVehicles) v.ParentProject = _project.ProjectId;
        foreach (var p in _stagedPeople) p.ParentProject = _project.ProjectId;

        _project.Vehicles = [.. _stagedVehicles];
        _project.People = [.. _stagedPeople];
        ProjService.UpsertProject(_project);

        // Clear pending draft — project is saved.
        ProjService.UnsavedProject = null;
        ProjService.UnsavedStagedVehicles = [];
        ProjService.UnsavedStagedPeople = [];
        ProjService.UnsavedWizardStep = 0;

        // Open template's recommended calculators
        if (_selectedTemplate is not null)
        {
            // A null RecommendedCalculators counts as empty, and titles missing from
            // CalculatorRegistry.ByTitle are skipped without notice.
            foreach (var title in _selectedTemplate.RecommendedCalculators ?? [])
            {
                if (!CalculatorRegistry.ByTitle.TryGetValue(title, out var componentType)) continue;
                // Use a closure variable to capture componentType correctly
                var type = componentType;
                // Each fragment renders the calculator component with no parameters, and
                // TabService.CreateTab gets one tab per matched title before the page navigates to
                // /Projects.
                RenderFragment fragment = builder =>
                {
                    builder.OpenComponent(0, type);
                    builder.CloseComponent();
                };
                TabService.CreateTab(title, fragment);
            }
        }

        NavigationManager.NavigateTo("/Projects");
    }

}
