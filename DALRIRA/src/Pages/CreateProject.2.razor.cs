/*
 * Runs a five-step wizard that builds a new project: pick a template, enter case details, stage
 * vehicles, stage people, then review and create. The wizard's working state lives in this
 * component's fields. OnFieldChanged copies the project, the staged lists and the step into
 * ProjectsService's Unsaved* properties, so that OnInitialized can resume an unfinished case.
 * Cancel clears that copy without saving. QuickSave and SubmitProject attach the staged vehicles
 * and people to the project, upsert it, clear the copy and navigate to /Projects. SubmitProject
 * also opens a tab for each recommended calculator of the selected template.
 */
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using DALRIRA.Shared.WizardSteps;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DALRIRA.Pages {
[Route("/CreateProject")]
public class CreateProject : ComponentBase {

    [Inject] private ProjectsService ProjService { get; set; }
    [Inject] private IProjectTemplateService TemplateService { get; set; }
    [Inject] private ICustomTemplateService CustomTemplateService { get; set; }
    [Inject] private TabService TabService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }

    /// <summary>
    /// Index of the active step in _stepTitles. NextStep and PreviousStep clamp it to 0..4, but
    /// OnInitialized takes the stored value from the service without a range check.
    /// </summary>
    private int _currentStep;
    /// <summary>
    /// Reference type shared with ProjectsService.UnsavedProject after OnInitialized or
    /// OnFieldChanged. CaseDetailsStep edits to its fields therefore show up in the service's copy
    /// without another call.
    /// </summary>
    private ProjectState _project = new();
    private IReadOnlyList<ProjectTemplate> _templates = Array.Empty<ProjectTemplate>();
    private IReadOnlyList<ProjectTemplate> _customTemplates = Array.Empty<ProjectTemplate>();
    /// <summary>
    /// Set from the template default or from CaseDetailsStep, and passed to VehicleCreationStep.
    /// OnFieldChanged never stores it and OnInitialized never restores it, so a resumed wizard
    /// starts it at 0.
    /// </summary>
    private int _vehicleCount;
    /// <summary>
    /// Passed by reference to the vehicle, people and review steps, which read or fill it. Only
    /// when saving is it copied into _project.Vehicles.
    /// </summary>
    private List<VehicleState> _stagedVehicles = new();
    private List<PeopleState> _stagedPeople = new();
    /// <summary>
    /// Five titles, so the last index is 4, the review step. The button conditions below depend on
    /// this length.
    /// </summary>
    private static readonly string[] _stepTitles = { "Choose Template", "Case Details", "Add Vehicles", "Add People", "Review & Create" };
    private ProjectTemplate? _selectedTemplate;
    /// <summary>
    /// Set when Quick Save is pressed with a blank project name, and cleared only by a Quick Save
    /// that succeeds.
    /// </summary>
    private bool _quickSaveError;

    /// <summary>
    /// Renders the step bar, then a single step component chosen by _currentStep, then a row with
    /// Cancel and Quick Save on the left and Back, Next or Create Project on the right.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder) {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "container-fluid py-4");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "row justify-content-center");
        __builder.OpenElement(4, "div");
        __builder.AddAttribute(5, "class", "col-lg-10 col-xl-9");
        __builder.OpenComponent<DALRIRA.Shared.WizardStepBar>(6);
        __builder.AddComponentParameter(7, "StepTitles", _stepTitles);
        __builder.AddComponentParameter(8, "CurrentStep", _currentStep);
        __builder.CloseComponent();
        __builder.AddMarkupContent(9, "\n\n            ");
        __builder.OpenElement(10, "div");
        __builder.AddAttribute(11, "class", "glazed rounded-3 p-4 mb-4");
        // A step value outside 0–4 renders no step component, but the button row still renders.
        switch (_currentStep) {
        case 0: {
            __builder.OpenComponent<DALRIRA.Shared.WizardSteps.TemplatePickerStep>(12);
            __builder.AddComponentParameter(13, "Templates", _templates);
            __builder.AddComponentParameter(14, "SelectedTemplate", _selectedTemplate);
            __builder.AddComponentParameter(15, "CustomTemplates", _customTemplates);
            __builder.AddComponentParameter(16, "OnTemplateSelected", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<DataProvider.Models.ProjectTemplate>(this, HandleTemplateSelected));
            __builder.AddComponentParameter(17, "OnDeleteCustomTemplate", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, HandleDeleteCustomTemplate));
            __builder.AddComponentParameter(18, "OnCustomTemplateSaved", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<DataProvider.Models.ProjectTemplate>(this, HandleCustomTemplateSaved));
            __builder.AddComponentParameter(19, "OnCustomTemplateUpdated", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<DataProvider.Models.ProjectTemplate>(this, HandleCustomTemplateUpdated));
            __builder.CloseComponent();
            break;
        }
        case 1: {
            __builder.OpenComponent<DALRIRA.Shared.WizardSteps.CaseDetailsStep>(20);
            __builder.AddComponentParameter(21, "Project", _project);
            __builder.AddComponentParameter(22, "HasTemplate", _selectedTemplate != null);
            __builder.AddComponentParameter(23, "VehicleCount", _vehicleCount);
            // Only updates the field. It does not call OnFieldChanged, so the count is not written
            // to the service.
            __builder.AddComponentParameter(24, "OnVehicleCountChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, (int count) => { _vehicleCount = count; }));
            __builder.AddComponentParameter(25, "OnFieldChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, OnFieldChanged));
            __builder.CloseComponent();
            break;
        }
        case 2: {
            __builder.OpenComponent<DALRIRA.Shared.WizardSteps.VehicleCreationStep>(26);
            __builder.AddComponentParameter(27, "VehicleCount", _vehicleCount);
            __builder.AddComponentParameter(28, "StagedVehicles", _stagedVehicles);
            // The vehicle step moves the wizard on through its own callbacks: both Skip and
            // Complete call NextStep. This is why the shared Next button is hidden on steps 2 and
            // 3.
            __builder.AddComponentParameter(29, "OnSkip", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, NextStep));
            __builder.AddComponentParameter(30, "OnComplete", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, NextStep));
            __builder.CloseComponent();
            break;
        }
        case 3: {
            __builder.OpenComponent<DALRIRA.Shared.WizardSteps.PeopleCreationStep>(31);
            __builder.AddComponentParameter(32, "StagedPeople", _stagedPeople);
            __builder.AddComponentParameter(33, "StagedVehicles", _stagedVehicles);
            __builder.AddComponentParameter(34, "OnSkip", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, NextStep));
            __builder.AddComponentParameter(35, "OnComplete", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, NextStep));
            __builder.CloseComponent();
            break;
        }
        case 4: {
            __builder.OpenComponent<DALRIRA.Shared.WizardSteps.ReviewStep>(36);
            __builder.AddComponentParameter(37, "Project", _project);
            __builder.AddComponentParameter(38, "SelectedTemplate", _selectedTemplate);
            __builder.AddComponentParameter(39, "StagedVehicles", _stagedVehicles);
            __builder.AddComponentParameter(40, "StagedPeople", _stagedPeople);
            __builder.CloseComponent();
            break;
        }
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(41, "\n\n            ");
        __builder.OpenElement(42, "div");
        __builder.AddAttribute(43, "class", "d-flex justify-content-between align-items-center");
        __builder.OpenElement(44, "div");
        __builder.AddAttribute(45, "class", "d-flex gap-2 align-items-center");
        __builder.OpenElement(46, "button");
        __builder.AddAttribute(47, "class", "btn btn-outline-secondary");
        __builder.AddAttribute(48, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Cancel));
        __builder.AddContent(49, "Cancel");
        __builder.CloseElement();
        __builder.AddMarkupContent(50, "\n                    ");
        __builder.OpenElement(51, "button");
        __builder.AddAttribute(52, "class", "btn btn-outline-secondary btn-sm");
        __builder.AddAttribute(53, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, QuickSave));
        __builder.AddContent(54, "Quick Save");
        __builder.CloseElement();
        // Shown below the buttons on every step until a Quick Save succeeds.
        if (_quickSaveError) {
        __builder.AddMarkupContent(55, "<span class=\"text-warning small\">Enter a project name first.</span>");
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(56, "\n                ");
        __builder.OpenElement(57, "div");
        __builder.AddAttribute(58, "class", "d-flex gap-2");
        // Back appears from step 1 onward. At step 0 there is nothing to go back to.
        if (_currentStep > 0) {
        __builder.OpenElement(59, "button");
        __builder.AddAttribute(60, "class", "btn btn-outline-light");
        __builder.AddAttribute(61, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, PreviousStep));
        __builder.AddContent(62, "← Back");
        __builder.CloseElement();
        }
        // With 5 titles, Next renders only on steps 0 and 1. Step 4 fails the first test and steps
        // 2 and 3 are excluded, so they rely on their own Skip and Complete callbacks.
        if (_currentStep < _stepTitles.Length - 1 && _currentStep != 2 && _currentStep != 3) {
        __builder.OpenElement(63, "button");
        __builder.AddAttribute(64, "class", "styled-btn");
        __builder.AddAttribute(65, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, NextStep));
        // On step 1, Next stays disabled while the project name is empty or whitespace. On step 0
        // it is always enabled.
        __builder.AddAttribute(66, "disabled", _currentStep == 1 && string.IsNullOrWhiteSpace(_project.Name));
        __builder.AddMarkupContent(67, "\n                            Next &rarr;\n                        ");
        __builder.CloseElement();
        }
        // Only the final review step (index 4) offers Create Project.
        if (_currentStep == _stepTitles.Length - 1) {
        __builder.OpenElement(68, "button");
        __builder.AddAttribute(69, "class", "styled-btn");
        __builder.AddAttribute(70, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, SubmitProject));
        __builder.AddContent(71, "Create Project");
        __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
}

    /// <summary>
    /// Loads both template lists on every visit. If the service holds an unfinished project, the
    /// wizard resumes it at the saved step. The staged lists are copied with ToList or replaced by
    /// new empty lists. _selectedTemplate is not restored, so a resumed case has no template, and
    /// HasTemplate is false.
    /// </summary>
    protected override void OnInitialized() {
        _templates = TemplateService.GetTemplates();
        _customTemplates = CustomTemplateService.GetCustomTemplates();
        if (ProjService.UnsavedProject != null)
        {
            _project = ProjService.UnsavedProject;
            _stagedVehicles = ProjService.UnsavedStagedVehicles.Count > 0
                ? ProjService.UnsavedStagedVehicles.ToList()
                : new List<VehicleState>();
            _stagedPeople = ProjService.UnsavedStagedPeople.Count > 0
                ? ProjService.UnsavedStagedPeople.ToList()
                : new List<PeopleState>();
            _currentStep = ProjService.UnsavedWizardStep;
        }
    }

    private void HandleTemplateSelected(ProjectTemplate template) {
        // Compares by Id and is null-safe. Choosing null when nothing is selected counts as no
        // change. Re-picking the same template keeps the project and staged items, but still
        // resets _vehicleCount and IncidentType from the template.
        bool templateChanged = template?.Id != _selectedTemplate?.Id;
        _selectedTemplate = template;
        if (templateChanged) {
            _project = new ProjectState();
            _stagedVehicles = new List<VehicleState>();
            _stagedPeople = new List<PeopleState>();
        }
        // A null template gives a vehicle count of 0. For example, a template whose
        // DefaultVehicleCount is 2 pre-sets the vehicle step to 2.
        _vehicleCount = template?.DefaultVehicleCount ?? 0;
        if (template != null) {
            _project.IncidentType = template.IncidentType;
        }
        // The case is recorded as unfinished before moving on, so leaving the page after picking a
        // template still keeps it. The project, staged vehicles, people and step are recorded here,
        // and NextStep records the new step.
        OnFieldChanged();
        NextStep();
    }

    /// <summary>
    /// Math.Min keeps the step at 4 when already on review. The new step is written to the service
    /// straight away.
    /// </summary>
    private void NextStep() {
        _currentStep = Math.Min(_currentStep + 1, _stepTitles.Length - 1);
        OnFieldChanged();
    }
    /// <summary>
    /// Math.Max keeps the step at 0, so Back never goes below the template picker.
    /// </summary>
    private void PreviousStep() {
        _currentStep = Math.Max(_currentStep - 1, 0);
        OnFieldChanged();
    }

    /// <summary>
    /// Discards the unfinished case without upserting anything. The next visit to /CreateProject
    /// starts fresh at step 0.
    /// </summary>
    private void Cancel() {
        ProjService.UnsavedProject = null;
        ProjService.UnsavedStagedVehicles = new List<VehicleState>();
        ProjService.UnsavedStagedPeople = new List<PeopleState>();
        ProjService.UnsavedWizardStep = 0;
        NavigationManager.NavigateTo("/Projects");
    }

    /// <summary>
    /// Can be used from any step once a name is set. It saves the same way as SubmitProject but
    /// opens no calculator tabs.
    /// </summary>
    private void QuickSave() {
        if (string.IsNullOrWhiteSpace(_project.Name))
        {
            _quickSaveError = true;
            return;
        }
        _quickSaveError = false;
        // Each staged item is stamped with the project's ProjectId before the lists are attached.
        foreach (var vehicle in _stagedVehicles)
            vehicle.ParentProject = _project.ProjectId;
        foreach (var person in _stagedPeople)
            person.ParentProject = _project.ProjectId;
        // ToList gives the project its own lists, separate from the staged ones that the step
        // components hold.
        _project.Vehicles = _stagedVehicles.ToList();
        _project.People = _stagedPeople.ToList();
        ProjService.UpsertProject(_project);
        // The unfinished copy is cleared only after UpsertProject returns. If the upsert throws,
        // the copy stays in the service.
        ProjService.UnsavedProject = null;
        ProjService.UnsavedStagedVehicles = new List<VehicleState>();
        ProjService.UnsavedStagedPeople = new List<PeopleState>();
        ProjService.UnsavedWizardStep = 0;
        NavigationManager.NavigateTo("/Projects");
    }

    /// <summary>
    /// Stores references, not copies. Later changes to the project's fields reach the service
    /// without another call, but replacing a list or the project with a new instance needs this
    /// method to run again.
    /// </summary>
    private void OnFieldChanged() {
        ProjService.UnsavedProject = _project;
        ProjService.UnsavedStagedVehicles = _stagedVehicles;
        ProjService.UnsavedStagedPeople = _stagedPeople;
        ProjService.UnsavedWizardStep = _currentStep;
    }

    /// <summary>
    /// After deleting, the custom list is reloaded from the service. Deleting the selected template
    /// clears the project and staged items, but leaves the step, _vehicleCount and the service's
    /// unsaved copy unchanged until OnFieldChanged next runs.
    /// </summary>
    private void HandleDeleteCustomTemplate(string id) {
        CustomTemplateService.DeleteTemplate(id);
        _customTemplates = CustomTemplateService.GetCustomTemplates();
        if (_selectedTemplate?.Id == id)
        {
            _selectedTemplate = null;
            _project = new ProjectState();
            _stagedVehicles = new List<VehicleState>();
            _stagedPeople = new List<PeopleState>();
        }
    }

    /// <summary>
    /// The list is re-read after adding, so the picker shows what the service now holds.
    /// </summary>
    private void HandleCustomTemplateSaved(ProjectTemplate t) {
        CustomTemplateService.AddTemplate(t);
        _customTemplates = CustomTemplateService.GetCustomTemplates();
    }

    private void HandleCustomTemplateUpdated(ProjectTemplate t) {
        CustomTemplateService.UpdateTemplate(t);
        _customTemplates = CustomTemplateService.GetCustomTemplates();
        // The updated template object replaces the selected one, so review and submit use the
        // edited version. Project data is kept.
        if (_selectedTemplate?.Id == t.Id) _selectedTemplate = t;
    }

    /// <summary>
    /// Same save sequence as QuickSave, but without the name check. Reaching step 4 through Next
    /// required a name on step 1.
    /// </summary>
    private void SubmitProject() {
        foreach (var vehicle in _stagedVehicles)
            vehicle.ParentProject = _project.ProjectId;
        foreach (var person in _stagedPeople)
            person.ParentProject = _project.ProjectId;
        _project.Vehicles = _stagedVehicles.ToList();
        _project.People = _stagedPeople.ToList();
        ProjService.UpsertProject(_project);
        ProjService.UnsavedProject = null;
        ProjService.UnsavedStagedVehicles = new List<VehicleState>();
        ProjService.UnsavedStagedPeople = new List<PeopleState>();
        ProjService.UnsavedWizardStep = 0;
        if (_selectedTemplate != null)
        {
            // A null RecommendedCalculators is treated as empty. Titles missing from
            // CalculatorRegistry.ByTitle are skipped.
            foreach (var calcTitle in _selectedTemplate.RecommendedCalculators ?? Array.Empty<string>())
            {
                if (CalculatorRegistry.ByTitle.TryGetValue(calcTitle, out var calcType))
                {
                    var type = calcType; // capture for closure
                    // Each tab's content is a fragment that renders the registered component type
                    // with no parameters.
                    RenderFragment fragment = builder =>
                    {
                        builder.OpenComponent(0, type);
                        builder.CloseComponent();
                    };
                    TabService.CreateTab(calcTitle, fragment);
                }
            }
        }
        // Navigation happens after the tabs are created, so they exist when the projects page
        // loads.
        NavigationManager.NavigateTo("/Projects");
    }
}
}
