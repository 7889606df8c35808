/*
 * Renders the license activation screen and switches between two modes with _showRequestForm: key
 * entry, and a form to request a license. The formatted machine code is read once from
 * LicenseService when the component starts, and both modes show it. Activation runs
 * LicenseService.Activate off the render path. On success it raises OnLicenseActivated; on failure
 * it shows the returned error. The request form checks EmailService's cooldown when it opens, then
 * sends all six contact fields plus the machine code and keeps either the success flag or the
 * exception message for the next render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DataProvider.Services;

namespace DALRIRA.Pages;

/// <summary>
/// There is no Razor template here; BuildRenderTree is overridden directly, so every element,
/// attribute and event binding is produced by the code below.
/// </summary>
public class LicensePage : ComponentBase
{
	/// <summary>
	/// This attribute is added to every element, and the same literal is written into each markup
	/// string, so scoped CSS rules match both; changing it means changing every markup string too.
	/// </summary>
	private const string Scope = "b-0wu8cdcll3";

	[Inject] private IJSRuntime           JS             { get; set; } = default!;
	/// <summary>
	/// Supplies the machine code, the expired flag and Activate, whose (success, error) tuple
	/// decides between raising the callback and showing an error.
	/// </summary>
	[Inject] private LicenseService LicenseService { get; set; } = default!;

	/// <summary>
	/// Raised only after a successful activation; this component does not change its own view on
	/// success, so the parent decides what is shown next.
	/// </summary>
	[Parameter] public EventCallback OnLicenseActivated { get; set; }

	/// <summary>
	/// Filled once in OnInitialized, then reused by the copy button, both code displays and the
	/// request email.
	/// </summary>
	private string _machineCode = "";
	/// <summary>
	/// Updated on every input event from the textarea; while it is empty or whitespace, Activate
	/// stays disabled.
	/// </summary>
	private string _keyInput    = "";
	/// <summary>
	/// _working disables Activate and changes its label while activation runs; _copied switches the
	/// copy button label for about two seconds.
	/// </summary>
	private bool   _working, _copied;
	/// <summary>
	/// An empty string means no error. The render code tests Length, so this must never be set to
	/// null.
	/// </summary>
	private string _error       = "";

	// Contact form state
	private bool   _showRequestForm = false;
	/// <summary>
	/// Set from EmailService.IsOnCooldown only when the form opens and cleared by GoBack, so it
	/// shows the state at opening time and is not rechecked.
	/// </summary>
	private bool   _onCooldown      = false;
	/// <summary>
	/// _sending lasts for one send. After a success, _requestSent stays true and keeps Submit
	/// disabled until GoBack resets it.
	/// </summary>
	private bool   _sending, _requestSent;
	/// <summary>
	/// Same rule as _error: empty means nothing to show, and it must not be null.
	/// </summary>
	private string _sendError       = "";
	/// <summary>
	/// Each contact field is updated per keystroke, and all six must be non-blank before
	/// CanSubmitRequest allows Submit.
	/// </summary>
	private string _firstName       = "";
	private string _lastName        = "";
	private string _contactEmail    = "";
	private string _agency          = "";
	private string _phone           = "";
	private string _address         = "";

	/// <summary>
	/// Runs once before the first render, so the displayed machine code is fixed for the
	/// component's lifetime.
	/// </summary>
	protected override void OnInitialized()
		=> _machineCode = LicenseService.GetFormattedMachineCode();

	/// <summary>
	/// The sequence numbers are constants tied to source positions, and the diffing pairs frames by
	/// them. A new element needs fresh unused numbers, and the two mode branches must never reuse
	/// each other's numbers.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "license-root");
		builder.AddAttribute(2, Scope);
		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "license-inner");
		builder.AddAttribute(5, Scope);
		// The header is emitted as a single markup block that is not diffed element by element, so
		// it can hold no dynamic values.
		builder.AddMarkupContent(6,
			"<div class=\"license-header\" b-0wu8cdcll3><img src=\"images/logo.png\" alt=\"NORBEREL Math Calc\" class=\"license-norberel-logo\" b-0wu8cdcll3>\n" +
			"            <p class=\"license-subtitle\" b-0wu8cdcll3>Software Activation Required</p>\n" +
			"            <div class=\"license-poweredby\" b-0wu8cdcll3><span class=\"license-poweredby-text\" b-0wu8cdcll3>Powered by</span>\n" +
			"                <img src=\"images/dorsabex-logo.png\" alt=\"Dorsabex++\" class=\"license-dorsabex-logo\" b-0wu8cdcll3></div></div>\n\n        ");

		// The card element is closed only after whichever mode branch below has rendered.
		builder.OpenElement(7, "div");
		builder.AddAttribute(8, "class", "license-card");
		builder.AddAttribute(9, Scope);

		// The expired notice shows only in key-entry mode; opening the request form hides it even
		// when the license has expired.
		if (LicenseService.LicenseExpired && !_showRequestForm)
		{
			builder.AddMarkupContent(10,
				"<div class=\"license-notify license-notify--error\" style=\"margin-bottom: 1rem;\" b-0wu8cdcll3><span class=\"license-notify-icon\" b-0wu8cdcll3>!</span>\n" +
				"                    <div b-0wu8cdcll3><div class=\"license-notify-title\" b-0wu8cdcll3>License Expired</div>\n" +
				"                        <div class=\"license-notify-body\" b-0wu8cdcll3>Your license key has expired. Please request a new key or contact support to renew your license.</div></div></div>");
		}

		// When false, shows the machine code and key entry; when true, shows the request form.
		if (!_showRequestForm)
		{
			// Machine code
			builder.OpenElement(11, "div");
			builder.AddAttribute(12, "class", "license-section");
			builder.AddAttribute(13, Scope);
			builder.AddMarkupContent(14, "<div class=\"license-label\" b-0wu8cdcll3>Your Machine Code</div>\n                    ");
			builder.OpenElement(15, "div");
			builder.AddAttribute(16, "class", "license-code-row");
			builder.AddAttribute(17, Scope);
			builder.OpenElement(18, "code");
			builder.AddAttribute(19, "class", "license-code");
			builder.AddAttribute(20, Scope);
			// AddContent encodes its text, so the machine code is shown literally even if it
			// contains markup characters.
			builder.AddContent(21, _machineCode);
			builder.CloseElement();
			builder.AddMarkupContent(22, "\n                        ");
			builder.OpenElement(23, "button");
			builder.AddAttribute(24, "class", "btn-sm-ghost");
			builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CopyMachineCode));
			builder.AddAttribute(26, "title", "Copy to clipboard");
			builder.AddAttribute(27, Scope);
			// Rendering this label depends on _copied, which CopyMachineCode sets and then clears
			// after its delay.
			builder.AddContent(28, _copied ? "Copied" : "Copy");
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(29, "<hr class=\"license-divider\" b-0wu8cdcll3>");

			// License key entry
			builder.OpenElement(30, "div");
			builder.AddAttribute(31, "class", "license-section");
			builder.AddAttribute(32, Scope);
			builder.AddMarkupContent(33, "<label class=\"license-label\" for=\"license-key-input\" b-0wu8cdcll3>License Key</label>\n                    ");
			builder.OpenElement(34, "textarea");
			builder.AddAttribute(35, "id", "license-key-input");
			builder.AddAttribute(36, "class", "license-textarea");
			builder.AddAttribute(37, "placeholder", "Paste your license key here…");
			builder.AddAttribute(38, "rows", "4");
			builder.AddAttribute(39, "spellcheck", "false");
			// Together, the value attribute, the oninput binder and SetUpdatesAttributeName make a
			// two-way binding. The renderer then knows that oninput updates value and does not
			// overwrite what the user is typing with an older state.
			builder.AddAttribute(40, "value", BindConverter.FormatValue(_keyInput));
			builder.AddAttribute(41, "oninput", EventCallback.Factory.CreateBinder(this, value => _keyInput = value, _keyInput));
			builder.SetUpdatesAttributeName("value");
			builder.AddAttribute(42, Scope);
			builder.CloseElement();

			if (_error.Length > 0)
			{
				builder.OpenElement(43, "div");
				builder.AddAttribute(44, "class", "license-error");
				builder.AddAttribute(45, Scope);
				builder.AddContent(46, _error);
				builder.CloseElement();
			}

			builder.OpenElement(47, "button");
			builder.AddAttribute(48, "class", "btn-ghost-blue license-activate-btn");
			builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleActivate));
			// A boolean true renders the disabled attribute and false omits it. For example, a key
			// of three spaces counts as blank and keeps the button disabled.
			builder.AddAttribute(50, "disabled", _working || string.IsNullOrWhiteSpace(_keyInput));
			builder.AddAttribute(51, Scope);
			builder.AddContent(52, _working ? "Activating…" : "Activate");
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(53,
				"<div class=\"license-contact\" b-0wu8cdcll3>\n" +
				"                    To obtain a license key, send your Machine Code to Dorsabex++.\n" +
				"                </div>");
		}
		else
		{
			builder.AddMarkupContent(54,
				"<div class=\"license-section\" b-0wu8cdcll3><div class=\"license-form-heading\" b-0wu8cdcll3>Request a License Key</div>\n" +
				"                    <p class=\"license-form-intro\" b-0wu8cdcll3>\n" +
				"                        Fill in your details and click Submit. We'll email your license key to the address you provide.\n" +
				"                        <span class=\"license-required-note\" b-0wu8cdcll3><span class=\"license-required\" b-0wu8cdcll3>*</span> Required</span></p></div>");

			// The cooldown warning appears above the fields. The fields stay editable, but Submit
			// is disabled.
			if (_onCooldown)
			{
				builder.AddMarkupContent(55,
					"<div class=\"license-notify license-notify--warning\" b-0wu8cdcll3><span class=\"license-notify-icon\" b-0wu8cdcll3>⏱</span>\n" +
					"                        <div b-0wu8cdcll3><div class=\"license-notify-title\" b-0wu8cdcll3>Request Already Submitted</div>\n" +
					"                            <div class=\"license-notify-body\" b-0wu8cdcll3>A request was sent from this machine today. Please check your email or try again tomorrow.</div></div></div>");
			}

			builder.OpenElement(56, "div");
			builder.AddAttribute(57, "class", "license-form-grid");
			builder.AddAttribute(58, Scope);

			// First name
			builder.OpenElement(59, "div");
			builder.AddAttribute(60, "class", "license-field");
			builder.AddAttribute(61, Scope);
			builder.AddMarkupContent(62, "<label class=\"license-label\" b-0wu8cdcll3>First Name <span class=\"license-required\" b-0wu8cdcll3>*</span></label>\n                        ");
			builder.OpenElement(63, "input");
			builder.AddAttribute(64, "class", "license-input");
			builder.AddAttribute(65, "placeholder", "Jane");
			builder.AddAttribute(66, "value", BindConverter.FormatValue(_firstName));
			builder.AddAttribute(67, "oninput", EventCallback.Factory.CreateBinder(this, value => _firstName = value, _firstName));
			builder.SetUpdatesAttributeName("value");
			builder.AddAttribute(68, Scope);
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(69, "\n                    ");

			// Last name
			builder.OpenElement(70, "div");
			builder.AddAttribute(71, "class", "license-field");
			builder.AddAttribute(72, Scope);
			builder.AddMarkupContent(73, "<label class=\"license-label\" b-0wu8cdcll3>Last Name <span class=\"license-required\" b-0wu8cdcll3>*</span></label>\n                        ");
			builder.OpenElement(74, "input");
			builder.AddAttribute(75, "class", "license-input");
			builder.AddAttribute(76, "placeholder", "Smith");
			builder.AddAttribute(77, "value", BindConverter.FormatValue(_lastName));
			builder.AddAttribute(78, "oninput", EventCallback.Factory.CreateBinder(this, value => _lastName = value, _lastName));
			builder.SetUpdatesAttributeName("value");
			builder.AddAttribute(79, Scope);
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(80, "\n                    ");

			// Email
			builder.OpenElement(81, "div");
			builder.AddAttribute(82, "class", "license-field");
			builder.AddAttribute(83, Scope);
			builder.AddMarkupContent(84, "<label class=\"license-label\" b-0wu8cdcll3>Email Address <span class=\"license-required\" b-0wu8cdcll3>*</span></label>\n                        ");
			builder.OpenElement(85, "input");
			builder.AddAttribute(86, "class", "license-input");
			builder.AddAttribute(87, "type", "email");
			builder.AddAttribute(88, "placeholder", "jane.smith@agency.example");
			builder.AddAttribute(89, "value", BindConverter.FormatValue(_contactEmail));
			builder.AddAttribute(90, "oninput", EventCallback.Factory.CreateBinder(this, value => _contactEmail = value, _contactEmail));
			builder.SetUpdatesAttributeName("value");
			builder.AddAttribute(91, Scope);
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(92, "\n                    ");

			// Agency / company
			builder.OpenElement(93, "div");
			builder.AddAttribute(94, "class", "license-field");
			builder.AddAttribute(95, Scope);
			builder.AddMarkupContent(96, "<label class=\"license-label\" b-0wu8cdcll3>Agency/Company <span class=\"license-required\" b-0wu8cdcll3>*</span></label>\n                        ");
			builder.OpenElement(97, "input");
			builder.AddAttribute(98, "class", "license-input");
			builder.AddAttribute(99, "placeholder", "Springfield PD");
			builder.AddAttribute(100, "value", BindConverter.FormatValue(_agency));
			builder.AddAttribute(101, "oninput", EventCallback.Factory.CreateBinder(this, value => _agency = value, _agency));
			builder.SetUpdatesAttributeName("value");
			builder.AddAttribute(102, Scope);
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(103, "\n                    ");

			// Phone
			builder.OpenElement(104, "div");
			builder.AddAttribute(105, "class", "license-field");
			builder.AddAttribute(106, Scope);
			builder.AddMarkupContent(107, "<label class=\"license-label\" b-0wu8cdcll3>Phone Number <span class=\"license-required\" b-0wu8cdcll3>*</span></label>\n                        ");
			builder.OpenElement(108, "input");
			builder.AddAttribute(109, "class", "license-input");
			builder.AddAttribute(110, "type", "tel");
			builder.AddAttribute(111, "placeholder", "(555) 555-5555");
			builder.AddAttribute(112, "value", BindConverter.FormatValue(_phone));
			builder.AddAttribute(113, "oninput", EventCallback.Factory.CreateBinder(this, value => _phone = value, _phone));
			builder.SetUpdatesAttributeName("value");
			builder.AddAttribute(114, Scope);
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(115, "\n                    ");

			// Address
			builder.OpenElement(116, "div");
			builder.AddAttribute(117, "class", "license-field");
			builder.AddAttribute(118, Scope);
			builder.AddMarkupContent(119, "<label class=\"license-label\" b-0wu8cdcll3>Address <span class=\"license-required\" b-0wu8cdcll3>*</span></label>\n                        ");
			builder.OpenElement(120, "input");
			builder.AddAttribute(121, "class", "license-input");
			builder.AddAttribute(122, "placeholder", "123 Main St, Springfield, IL 62701");
			builder.AddAttribute(123, "value", BindConverter.FormatValue(_address));
			builder.AddAttribute(124, "oninput", EventCallback.Factory.CreateBinder(this, value => _address = value, _address));
			builder.SetUpdatesAttributeName("value");
			builder.AddAttribute(125, Scope);
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(126, "\n                    ");

			// Machine code (read-only)
			builder.OpenElement(127, "div");
			builder.AddAttribute(128, "class", "license-field");
			builder.AddAttribute(129, Scope);
			builder.AddMarkupContent(130, "<label class=\"license-label\" b-0wu8cdcll3>Your Machine Code</label>\n                        ");
			builder.OpenElement(131, "code");
			builder.AddAttribute(132, "class", "license-code");
			builder.AddAttribute(133, Scope);
			builder.AddContent(134, _machineCode);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			// Shown after a successful send and until GoBack clears _requestSent.
			if (_requestSent)
			{
				builder.AddMarkupContent(135,
					"<div class=\"license-notify license-notify--success\" b-0wu8cdcll3><span class=\"license-notify-icon\" b-0wu8cdcll3>✓</span>\n" +
					"                        <div b-0wu8cdcll3><div class=\"license-notify-title\" b-0wu8cdcll3>Request Sent</div>\n" +
					"                            <div class=\"license-notify-body\" b-0wu8cdcll3>We received your request and will email your license key shortly.</div></div></div>");
			}

			// Built element by element rather than as a markup string, so the exception text in
			// _sendError is encoded when rendered.
			if (_sendError.Length > 0)
			{
				builder.OpenElement(136, "div");
				builder.AddAttribute(137, "class", "license-notify license-notify--error");
				builder.AddAttribute(138, Scope);
				builder.AddMarkupContent(139, "<span class=\"license-notify-icon\" b-0wu8cdcll3>!</span>\n                        ");
				builder.OpenElement(140, "div");
				builder.AddAttribute(141, Scope);
				builder.AddMarkupContent(142, "<div class=\"license-notify-title\" b-0wu8cdcll3>Failed to Send</div>\n                            ");
				builder.OpenElement(143, "div");
				builder.AddAttribute(144, "class", "license-notify-body");
				builder.AddAttribute(145, Scope);
				builder.AddContent(146, _sendError);
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
			}

			builder.OpenElement(147, "div");
			builder.AddAttribute(148, "class", "license-form-actions");
			builder.AddAttribute(149, Scope);
			builder.OpenElement(150, "button");
			builder.AddAttribute(151, "class", "btn-ghost-blue");
			builder.AddAttribute(152, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleRequestSubmit));
			// Every guard must be clear. For example, after a successful send, editing the fields
			// still leaves Submit disabled because _requestSent is true.
			builder.AddAttribute(153, "disabled", _sending || _requestSent || _onCooldown || !CanSubmitRequest());
			builder.AddAttribute(154, Scope);
			builder.AddContent(155, _sending ? "Sending…" : "Submit Request");
			builder.CloseElement();
			builder.AddMarkupContent(156, "\n                    ");
			builder.OpenElement(157, "button");
			builder.AddAttribute(158, "class", "license-back-btn");
			// Returns to key-entry mode without clearing the typed contact fields.
			builder.AddAttribute(159, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
			builder.AddAttribute(160, Scope);
			builder.AddMarkupContent(161, "← Back");
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(162,
				"<p class=\"license-manual-note\" b-0wu8cdcll3>\n" +
				"                    Prefer to send manually? Email your Machine Code directly to <span class=\"license-manual-email\" b-0wu8cdcll3>licensing@vendor.example</span> and we'll send your license key back.\n" +
				"                </p>");
		}

		// Closes the card; the request button below sits outside it.
		builder.CloseElement();

		// The request button appears only in key-entry mode, since the form has its own Back
		// button.
		if (!_showRequestForm)
		{
			builder.OpenElement(163, "button");
			builder.AddAttribute(164, "class", "license-request-btn");
			builder.AddAttribute(165, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowRequestForm));
			builder.AddAttribute(166, Scope);
			builder.AddMarkupContent(167, "\n                Request License Key\n            ");
			builder.CloseElement();
		}

		// Closes the inner container, then the root.
		builder.CloseElement();
		builder.CloseElement();
	}


	/// <summary>
	/// Writes to the browser clipboard through JS interop. StateHasChanged makes "Copied" visible
	/// during the 2000 ms delay, and the re-render when the handler completes brings back "Copy".
	/// If the interop call throws, the exception is swallowed and the label never changes.
	/// </summary>
	private async Task CopyMachineCode()
	{
		try
		{
			await JS.InvokeVoidAsync("navigator.clipboard.writeText", _machineCode);
			_copied = true;
			StateHasChanged();
			await Task.Delay(2000);
			_copied = false;
		}
		catch { /* clipboard unavailable */ }
	}

	/// <summary>
	/// Clears any earlier error and renders the busy state before the slow work. Activate is
	/// synchronous, so Task.Run moves it to a thread-pool thread and the render path is not
	/// blocked. The result is rendered by the automatic re-render when the handler completes.
	/// </summary>
	private async Task HandleActivate()
	{
		_error   = "";
		_working = true;
		StateHasChanged();

		// The key is passed exactly as bound, including any whitespace around it.
		var (success, error) = await Task.Run(
			() => LicenseService.Activate(_keyInput));

		_working = false;

		// On success only the callback is raised, and _keyInput keeps its value. A failure with a
		// null error message falls back to "Activation failed.".
		if (success)
			await OnLicenseActivated.InvokeAsync();
		else
			_error = error ?? "Activation failed.";
	}

	// ── Contact form ──────────────────────────────────────────────

	private bool CanSubmitRequest()
		=> !string.IsNullOrWhiteSpace(_firstName)  &&
		   !string.IsNullOrWhiteSpace(_lastName)   &&
		   !string.IsNullOrWhiteSpace(_contactEmail) &&
		   !string.IsNullOrWhiteSpace(_agency)     &&
		   !string.IsNullOrWhiteSpace(_phone)      &&
		   !string.IsNullOrWhiteSpace(_address);

	/// <summary>
	/// Reads the cooldown once, at the moment the form opens, and then switches mode.
	/// </summary>
	private void ShowRequestForm()
	{
		_onCooldown      = DataProvider.Services.EmailService.IsOnCooldown();
		_showRequestForm = true;
	}

	/// <summary>
	/// Resets the status flags and the send error so that reopening the form starts clean. The
	/// contact fields keep their values.
	/// </summary>
	private void GoBack()
	{
		_showRequestForm = false;
		_requestSent     = false;
		_sendError       = "";
		_onCooldown      = false;
	}

	/// <summary>
	/// Clears any old error and renders the sending state first. The fields and machine code are
	/// passed in the order the email service expects.
	/// </summary>
	private async Task HandleRequestSubmit()
	{
		_sendError = "";
		_sending   = true;
		StateHasChanged();

		try
		{
			await DataProvider.Services.EmailService.SendLicenseRequestAsync(
				_firstName, _lastName, _contactEmail, _agency, _phone, _address, _machineCode);
			// Set only when the send completes without throwing, which disables Submit from then
			// on.
			_requestSent = true;
		}
		catch (Exception ex)
		{
			// The exception's message is shown after a fixed prefix; for example, a message of
			// "timeout" becomes "Failed to send: timeout".
			_sendError = "Failed to send: " + ex.Message;
		}
		finally
		{
			// Runs whether the send succeeds or fails, so the button label always returns to
			// "Submit Request".
			_sending = false;
		}
	}
}
