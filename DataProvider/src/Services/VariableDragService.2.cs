/*
 * Holds the key and value of the one variable being dragged and raises OnChange when a drag starts
 * or ends; EndDrag and Clear reset the same three properties.
 */
namespace DataProvider.Services;

public class VariableDragService
{
    public string? CurrentKey { get; private set; }
    public decimal? CurrentValue { get; private set; }
    public bool IsDragging { get; private set; }

    public event Action? OnChange;

    public void StartDrag(string key, decimal value)
    {
        CurrentKey = key;
        CurrentValue = value;
        IsDragging = true;
        OnChange?.Invoke();
    }

    public void EndDrag()
    {
        CurrentKey = null;
        CurrentValue = null;
        IsDragging = false;
        OnChange?.Invoke();
    }

    public void Clear()
    {
        CurrentKey = null;
        CurrentValue = null;
        IsDragging = false;
        OnChange?.Invoke();
    }
}
