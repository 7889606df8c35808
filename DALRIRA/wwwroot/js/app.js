// Functions the components call through IJSRuntime.

let licenseDrop = null;

// While the licence page shows, an .activation file dropped anywhere on the page is read and its
// text handed to the page's HandleDroppedActivation.
window.registerLicenseDropHandler = dotNetRef => {
    unregisterLicenseDropHandler();
    const over = e => e.preventDefault();
    const drop = async e => {
        e.preventDefault();
        const file = [...e.dataTransfer.files].find(f => f.name.toLowerCase().endsWith('.activation'));
        if (file) await dotNetRef.invokeMethodAsync('HandleDroppedActivation', await file.text());
    };
    document.addEventListener('dragover', over);
    document.addEventListener('drop', drop);
    licenseDrop = { over, drop };
};

window.unregisterLicenseDropHandler = () => {
    if (!licenseDrop) return;
    document.removeEventListener('dragover', licenseDrop.over);
    document.removeEventListener('drop', licenseDrop.drop);
    licenseDrop = null;
};

// Opens the file picker of a hidden file input.
window.triggerLicenseFileOpen = inputId => document.getElementById(inputId)?.click();

// Moves focus into an open dialog and keeps Tab inside it; disable hands focus back.
window.dviModalFocusTrap = {
    enable(dialogId) {
        this.disable();
        const dialog = document.getElementById(dialogId);
        if (!dialog) return;
        this.returnTo = document.activeElement;
        this.onKey = e => {
            const items = dialog.querySelectorAll('button:not([disabled]), a[href], input, select, textarea, [tabindex]:not([tabindex="-1"])');
            if (e.key !== 'Tab' || !items.length) return;
            const first = items[0], last = items[items.length - 1];
            if (e.shiftKey ? document.activeElement === first : document.activeElement === last) {
                (e.shiftKey ? last : first).focus();
                e.preventDefault();
            }
        };
        document.addEventListener('keydown', this.onKey);
        dialog.querySelector('button')?.focus();
    },
    disable() {
        if (this.onKey) document.removeEventListener('keydown', this.onKey);
        this.returnTo?.focus();
        this.onKey = this.returnTo = null;
    }
};
